/*
 * Empty MonoBehaviour in the MobileFilePicker namespace, with no fields or methods.
 */
using MobileFilePicker;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MobileFilePicker
{
    public class ConvertFiles : MonoBehaviour
    {
    }
}
