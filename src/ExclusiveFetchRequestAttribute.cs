/*
 * Empty marker attribute for classes, inherited by subclasses of a marked class.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class ExclusiveFetchRequestAttribute : Attribute
{
}
