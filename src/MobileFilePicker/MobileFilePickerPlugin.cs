/*
 * Empty MonoBehaviour in the MobileFilePicker namespace; it declares no members.
 */
using MobileFilePicker;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MobileFilePicker
{
    public class MobileFilePickerPlugin : MonoBehaviour
    {
    }
}
