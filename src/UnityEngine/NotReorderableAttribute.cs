/*
 * Marker attribute for fields that carries no data; it has an effect only where code looks for it.
 */
using System;
using UnityEngine;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class NotReorderableAttribute : PropertyAttribute
    {
        public NotReorderableAttribute() { }
    }
}
