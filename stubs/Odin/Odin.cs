// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector): inspector markers, no behaviour.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Small = 0, Medium = 22, Large = 31, Gigantic = 62 }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
        public ButtonAttribute(string name, ButtonSizes size) { Name = name; }
        public ButtonAttribute(ButtonSizes size) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DisableInPlayModeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DisableInEditorModeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideIfAttribute : Attribute { public HideIfAttribute(string condition, object optionalValue = null) { } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute { public ShowIfAttribute(string condition, object optionalValue = null) { } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TitleGroupAttribute : Attribute { public TitleGroupAttribute(string title) { } }

    /// <summary>
    /// Unlike Odin's class, this adds no Odin serialization, so Dictionary fields such as those of
    /// EnemyAsset are not saved by Unity's own serializer.
    /// </summary>
    public class SerializedScriptableObject : ScriptableObject { }
}
