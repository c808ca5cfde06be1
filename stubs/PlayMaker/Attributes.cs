// Small replacement for PlayMaker, written from the game's calls: the editor attributes on the actions and their enums.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Holds only two hints; PlayMaker's UIHint has many more.
    /// </summary>
    public enum UIHint
    {
        Variable,
        FsmGameObject
    }

    /// <summary>
    /// Only GameObject is listed, while PlayMaker's VariableType has one value for each variable
    /// type.
    /// </summary>
    public enum VariableType
    {
        GameObject
    }

    public enum TriggerType
    {
        OnTriggerEnter,
        OnTriggerStay,
        OnTriggerExit
    }

    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { Category = category; }

        public string Category { get; }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { Text = text; }

        public string Text { get; }
    }

    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { Hint = hint; }

        public UIHint Hint { get; }
    }

    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type) { Type = type; }

        public Type Type { get; }
    }

    public sealed class HasFloatSliderAttribute : Attribute
    {
        public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }

        public float MinValue { get; }

        public float MaxValue { get; }
    }

    public sealed class ArrayEditorAttribute : Attribute
    {
        public ArrayEditorAttribute(VariableType variableType) { VariableType = variableType; }

        public VariableType VariableType { get; }
    }
}
