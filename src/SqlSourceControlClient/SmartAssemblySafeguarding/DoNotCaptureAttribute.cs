/*
 * Marker attribute with no members, allowed on classes, structs and fields.
 */
using System;

namespace ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding
{
    [AttributeUsage(
        AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Field
    )]
    public sealed class DoNotCaptureAttribute : Attribute
    {
    }
}
