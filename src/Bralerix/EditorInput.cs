/*
 * Reports a key press only inside the editor and false anywhere else.
 */
using UnityEngine;

namespace Bralerix
{
    public static class EditorInput
    {
        // PUBLIC
        public static bool GetKeyDown(KeyCode key)
        {
            return Application.isEditor && Input.GetKeyDown(key);
        }
    }
}
