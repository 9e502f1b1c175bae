/*
 * Saves the field's current value to PlayerPrefs whenever the field is destroyed.
 */
using UnityEngine;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    public class UIInputSavedSub : UIInput
    {
        void OnDestroy()
        {
            SaveToPlayerPrefs(value);
        }
    }
}
