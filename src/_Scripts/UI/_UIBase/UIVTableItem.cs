/*
 * Holds one table item's height and top or bottom pinning flags.
 */
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    public class UIVTableItem : MonoBehaviour
    {
        public bool StickToTop;
        public bool StickToBottom;
        public float Height = 100f;
    }
}
