/*
 * Marker attribute with no members, allowed on classes, structs, constructors and methods.
 */
using System;

namespace ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding
{
    [AttributeUsage(
        AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Constructor
        | AttributeTargets.Method
    )]
    public sealed class DoNotCaptureVariablesAttribute : Attribute
    {
    }
}
