/*
 * Empty marker attribute for array fields, allowed several times per field.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public class ArrayExAttribute : PropertyAttribute
{
}
