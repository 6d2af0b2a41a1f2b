// Stands in for Odin Inspector (Sirenix.OdinInspector): the inspector attributes the project puts on
// its members. There is no inspector here, so they are plain markers: their arguments are accepted
// and nothing reads them.
using System;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType { None, Info, Warning, Error }

    public enum InlineEditorObjectFieldModes { Boxed, Foldout, Hidden, CompletelyHidden }

    public sealed partial class ShowInInspectorAttribute : Attribute { }

    public sealed partial class ReadOnlyAttribute : Attribute { }

    public sealed partial class HideLabelAttribute : Attribute { }

    public sealed partial class HideReferenceObjectPickerAttribute : Attribute { }

    public sealed partial class HideMonoScriptAttribute : Attribute { }

    public sealed partial class TableListAttribute : Attribute { }

    public sealed partial class ShowOdinSerializedPropertiesInInspectorAttribute : Attribute { }

    public sealed partial class TitleAttribute : Attribute
    {
        public TitleAttribute(string title) { }
    }

    public sealed partial class ButtonAttribute : Attribute
    {
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed partial class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group) { }
    }

    public sealed partial class HorizontalGroupAttribute : Attribute
    {
        public string Title;
        public HorizontalGroupAttribute(string group, float width = 0f) { }
    }

    public sealed partial class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string tab) { }
    }

    public sealed partial class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(float order) { }
    }

    public sealed partial class InfoBoxAttribute : Attribute
    {
        public InfoMessageType InfoMessageType;
        public string VisibleIf;
        public InfoBoxAttribute(string message) { }
    }

    public sealed partial class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed partial class InlineButtonAttribute : Attribute
    {
        public InlineButtonAttribute(string memberMethod, string label = null) { }
    }

    public sealed partial class OnValueChangedAttribute : Attribute
    {
        public OnValueChangedAttribute(string methodName) { }
    }

    public sealed partial class ValueDropdownAttribute : Attribute
    {
        public bool DoubleClickToConfirm;
        public ValueDropdownAttribute(string memberName) { }
    }

    public sealed partial class InlineEditorAttribute : Attribute
    {
        public InlineEditorObjectFieldModes ObjectFieldMode;
    }
}
