/*
 * Fills the public fields of a chosen type with delegates built from methods found by metadata
 * token. It works within the module of the assembly that contains the type fetched during static
 * initialization. For each public field of the target type, the field's own token is turned into a
 * method token, the method is resolved, and a delegate of the target type is stored in the field.
 */
using System;
using System.Reflection;

namespace Wiring
{
    internal partial class MemberWirer
    {
        internal delegate void EventCallback(object o);
        /// <summary>
        /// Set once in the static constructor, which the runtime runs before WireEventHandlers can
        /// read this field.
        /// </summary>
        internal static object assemblyModule;

        /// <summary>
        /// typeDefRow is a TypeDef row number; 0x02000000 is the TypeDef table prefix, so row 5
        /// becomes token 0x02000005. That type is also the delegate type created for every field.
        /// </summary>
        internal static void WireEventHandlers(int typeDefRow)
        {
            Type type;
            FieldInfo field;
            MethodInfo method;
            FieldInfo[] fields;
            int idx;

            type = ResolveType(assemblyModule, 0x02000000 + typeDefRow);
            fields = type.GetFields();
            for(idx = 0; idx < fields.Length; idx++)
            {
                field = fields[idx];
                // Adding 0x06000000 to a field token such as 0x04000003 gives 0x0A000003, so the
                // field's row number selects the row of the method that is resolved.
                method = (MethodInfo)ResolveMethod(assemblyModule, GetMetadataToken(field) + 0x06000000);
                // The null target means each field is set as a static field, and the method's
                // signature must match the delegate type or CreateDelegate throws.
                SetFieldValue(field, null, CreateDelegate(type, method));
            }
        }

        public MemberWirer()
        {
            EnsureInitialized();
            GvDaff2opwhoWOHQyM7(this);
        }

        static MemberWirer()
        {
            EnsureInitialized();
            assemblyModule = GetManifestModule(GetTypeFromHandle(GetTypeHandle(0x02000051)).Assembly);
        }

        internal static Type ResolveType(object module, int token)
        {
            return ((System.Reflection.Module)module).ResolveType(token);
        }

        internal static int GetMetadataToken(object member)
        {
            return ((System.Reflection.MemberInfo)member).MetadataToken;
        }

        internal static object ResolveMethod(object module, int token)
        {
            return ((System.Reflection.Module)module).ResolveMethod(token);
        }

        internal static object CreateDelegate(Type type, object method)
        {
            return Delegate.CreateDelegate(type, (System.Reflection.MethodInfo)method);
        }

        internal static void SetFieldValue(object field, object target, object value)
        {
            ((System.Reflection.FieldInfo)field).SetValue(target, value);
        }

        internal static bool IsTrue()
        {
            return true;
        }

        internal static bool IsFalse()
        {
            return false;
        }

        internal static void EnsureInitialized()
        {
            Tracer.GL4TPkEzu0DFh();
        }

        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return TokenResolver.aDFTPk5hAMSnE(token);
        }

        internal static Type GetTypeFromHandle(System.RuntimeTypeHandle handle)
        {
            return System.Type.GetTypeFromHandle(handle);
        }

        internal static object GetManifestModule(object assembly)
        {
            return ((System.Reflection.Assembly)assembly).ManifestModule;
        }
    }
}
