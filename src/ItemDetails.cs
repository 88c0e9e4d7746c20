/*
 * One entry in the saved-invoice list; pressing it opens that invoice in ShowFactor by file name.
 */
using RTLTMPro;
using UnityEngine;

public class ItemDetails : MonoBehaviour
{
    public string ID;
    public int listId;
    public RTLTextMeshPro FactorNum;
    public RTLTextMeshPro Name;
    public RTLTextMeshPro Date;
    public RTLTextMeshPro PayTotal;

    public void SendIdToShowFactor()
    {
        FindObjectOfType<ShowFactor>().Open(ID);
    }
}
