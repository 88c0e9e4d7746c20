/*
 * Serializable invoice record that SaveFactor writes as JSON and ShowFactor reads back; every
 * amount and date is held as a string.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Factor_Data 
{

    public string Name;
    public string Address;
    public string Phone;
    public string Date;
    public string FactorNum;
    public List<RowDetails> Rows;
    public string Total;
    public string Afzode;
    public string Off;
    public string PayTotal;
    public string Year;
    public string Month;

}
