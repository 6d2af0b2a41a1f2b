// Stands in for Odin Inspector (Sirenix.OdinInspector): the inspector attributes the project puts on
// its members. There is no inspector here, so they are plain markers: their arguments are accepted
// and nothing reads them.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Only Error is declared here, unlike Odin, which also has None, Info and Warning message
    /// types.
    /// </summary>
    public enum InfoMessageType { Error }

    /// <summary>
    /// Only CompletelyHidden is declared here; Odin also offers Boxed, Foldout and Hidden
    /// object-field modes.
    /// </summary>
    public enum InlineEditorObjectFieldModes { CompletelyHidden }

    public sealed class ShowInInspectorAttribute : Attribute { }

    public sealed class ReadOnlyAttribute : Attribute { }

    public sealed class HideLabelAttribute : Attribute { }

    public sealed class HideReferenceObjectPickerAttribute : Attribute { }

    public sealed class HideMonoScriptAttribute : Attribute { }

    public sealed class TableListAttribute : Attribute { }

    public sealed class ShowOdinSerializedPropertiesInInspectorAttribute : Attribute { }

    public sealed class TitleAttribute : Attribute
    {
        public TitleAttribute(string title) { }
    }

    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group) { }
    }

    public sealed class HorizontalGroupAttribute : Attribute
    {
        public string Title;
        public HorizontalGroupAttribute(string group, float width = 0f) { }
    }

    public sealed class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string tab) { }
    }

    public sealed class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(float order) { }
    }

    public sealed class InfoBoxAttribute : Attribute
    {
        public InfoMessageType InfoMessageType;
        public string VisibleIf;
        public InfoBoxAttribute(string message) { }
    }

    public sealed class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class InlineButtonAttribute : Attribute
    {
        public InlineButtonAttribute(string memberMethod, string label = null) { }
    }

    public sealed class OnValueChangedAttribute : Attribute
    {
        public OnValueChangedAttribute(string methodName) { }
    }

    public sealed class ValueDropdownAttribute : Attribute
    {
        public bool DoubleClickToConfirm;
        public ValueDropdownAttribute(string memberName) { }
    }

    public sealed class InlineEditorAttribute : Attribute
    {
        public InlineEditorObjectFieldModes ObjectFieldMode;
    }
}
