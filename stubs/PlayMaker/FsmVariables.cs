// Small replacement for PlayMaker, written from the game's calls: the FSM variable types the actions hold.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// A value an action holds. With UseVariable set it refers to the FSM variable of its Name (bound when
    /// the FSM starts); with UseVariable set and no Name it is "None".
    /// </summary>
    [Serializable]
    public abstract class NamedVariable
    {
        public string Name;
        public bool UseVariable;

        public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }

        public bool UsesVariable { get { return UseVariable && !string.IsNullOrEmpty(Name); } }
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        public bool Value;

        public FsmBool()
        {
        }

        public FsmBool(bool value)
        {
            Value = value;
        }

        public static implicit operator FsmBool(bool value) { return new FsmBool(value); }
    }

    [Serializable]
    public class FsmInt : NamedVariable
    {
        public int Value;

        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        public float Value;

        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        public string Value;

        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        public GameObject Value;

        public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
    }

    [Serializable]
    public class FsmColor : NamedVariable
    {
        public Color Value;

        public static implicit operator FsmColor(Color value) { return new FsmColor { Value = value }; }
    }

    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        public Vector3 Value;

        public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
    }

    /// <summary>An enum value of EnumType; until one is set it is the type's default value.</summary>
    [Serializable]
    public class FsmEnum : NamedVariable
    {
        public Type EnumType;

        [SerializeField]
        private Enum _value;

        public Enum Value
        {
            get { return _value ?? (EnumType == null ? null : (Enum)Activator.CreateInstance(EnumType)); }
            set { _value = value; }
        }
    }

    [Serializable]
    public class FsmArray : NamedVariable
    {
        public object[] Values = new object[0];

        public int Length { get { return Values.Length; } }

        public void Reset()
        {
            Values = new object[0];
        }
    }

    public enum OwnerDefaultOption
    {
        UseOwner,
        SpecifyGameObject
    }

    /// <summary>Either the FSM's own GameObject or the one given; Fsm.GetOwnerDefaultTarget resolves it.</summary>
    [Serializable]
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject = new FsmGameObject();
    }
}
