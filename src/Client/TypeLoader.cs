/*
 * Creates an implementation of a requested interface from a loaded assembly by reflection. Each
 * request rescans the assembly's types and tolerates types that fail to load. It instantiates the
 * first sealed type that implements an interface with the requested name, calling its
 * parameterless constructor whether public or not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class TypeLoader : ITypeLoader
    {
        private readonly Assembly _assembly;

        public TypeLoader(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
            _assembly = assembly;
        }

        public T GetInstance<T>()
        {
            var assemblyTypes = GetAsManyTypesAsPossible(_assembly);

            foreach (var exportedType in assemblyTypes)
            {
                // The interface is matched by simple name only, so one from a different load of
                // the library still matches; type order decides between several matches.
                if (exportedType.IsSealed && exportedType.GetInterface(typeof(T).Name) != null)
                {
                    return (T)GetConstructorInfo(exportedType).Invoke(new object[] { });
                }
            }
            return default(T);
        }

        private ConstructorInfo GetConstructorInfo(Type type, params Type[] args)
        {
            // Null binder and modifiers ask for an exact match on argument types, and an empty
            // array selects the parameterless constructor.
            var constructorInfo = type.GetConstructor(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args,
                null);

            if (constructorInfo != null)
            {
                return constructorInfo;
            }
            throw new MissingMemberException(type.FullName,
                string.Format(".ctor({0})", string.Join(", ", Array.ConvertAll(args, t => t.FullName))));
        }

        // This can happen if the product assembly has dependencies on libraries that are not present.
        // We need to still try and load the types that are present.
        private IEnumerable<Type> GetAsManyTypesAsPossible(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load appear as null entries in the exception's array and
                // are dropped.
                return e.Types.Where(x => x != null);
            }
        }
    }
}
