/*
 * Attributes that tag a serialized field with a condition: a bool, enum or object member named by
 * a string, or a one-parameter check. Each also carries an invert flag and an optional info text.
 * They only store these values, and acting on them is left to whatever property drawer reads them.
 * AllowMultiple on the base lets one field carry several.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public class ConditionHideAttributeBase : PropertyAttribute
{
    /// <summary>
    /// Both fields are public, so named arguments such as info = "..." or invert = true can set
    /// them where the attribute is applied, as HandleDelay does.
    /// </summary>
    public string info;
    public bool invert;
    public ConditionHideAttributeBase(string info, bool invert)
    {
        this.info = info;
        this.invert = invert;
    }
}

public class ConditionHideBoolAttribute : ConditionHideAttributeBase
{
    public string boolConditionName;
    /// <summary>
    /// info comes last and defaults to null, while the base constructor takes it first, followed by
    /// invert.
    /// </summary>
    public ConditionHideBoolAttribute(string boolConditionName,bool invert=false,string info=null)
        : base(info,invert)
    {
        this.boolConditionName = boolConditionName;
    }
}
public class ConditionHideEnumAttribute : ConditionHideAttributeBase
{
    public string enumConditionName;
    public string enumConditionValue;
    public ConditionHideEnumAttribute(string enumConditionName, string enumConditionValue, bool invert = false, string info = null)
        : base(info, invert)
    {
        this.enumConditionName = enumConditionName;
        this.enumConditionValue = enumConditionValue;
    }
}
public class ConditionHideObjectAttribute : ConditionHideAttributeBase
{
    public string objectConditionName;
    public ConditionHideObjectAttribute(string objectConditionName, bool invert = false, string info = null)
        : base(info, invert)
    {
        this.objectConditionName = objectConditionName;
    }
}
public class ConditionHide1ParaAttribute : ConditionHideAttributeBase
{
    public string para1;
    public string check;
    public ConditionHide1ParaAttribute(string Float_Int_Para1, string check, bool invert = false, string info = null)
        : base(info, invert)
    {
        this.para1 = Float_Int_Para1;
        this.check = check;
    }
}
