/*
 * Wires each child button, inactive ones included, to pass its normal color to PickColor on a
 * CharacterEditorBase looked up at click time.
 */
using UnityEngine;

namespace HeroEditor.Common
{
    public class Palette : MonoBehaviour
    {
        public void Awake()
        {
            foreach (var item in GetComponentsInChildren<UnityEngine.UI.Button>(true))
            {
                // Clearing first leaves this color handler as the button's only listener.
                item.onClick.RemoveAllListeners();
                item.onClick.AddListener(() => FindObjectOfType<CharacterEditorBase>().PickColor(item.colors.normalColor));
            }
        }
    }
}
