/*
 * Marker attribute for classes, applicable once per class and inherited by subclasses.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class HideEntitiesAttribute : Attribute
{
}
