using UnityEngine;
using System;

/// <summary>
/// 进行一些测试
/// </summary>
public class ExampleProp:MonoBehaviour { }
/// <summary>
/// Stores the string passed to the attribute in info. It can be used on classes, structs, fields
/// and properties.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
public class ExampleAttribute : PropertyAttribute
{ // The value passed into my constructor. 
    public string info;
    public ExampleAttribute(string input)
        :base()
    {
        info = input;
    }
}
