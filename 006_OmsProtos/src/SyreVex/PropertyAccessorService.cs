/*
 * Reads a property or field by name through compiled expression-tree delegates, cached by runtime
 * type and member name. A failed lookup caches null, so later calls for the same name return null
 * without trying again. The cache uses plain Dictionary instances without locking.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SyreVex 
{
    public static class PropertyAccessorService
    {
        private static readonly Dictionary<Type, Dictionary<string, Func<object, object>>> 
            cache = new Dictionary<Type, Dictionary<string, Func<object, object>>>();
        
        public static object GetValue(object instance, string propName, bool bIsField = false)
        {
            if (instance == null || string.IsNullOrEmpty(propName))
                return null;

            var type = instance.GetType();
            if (type == null)
                return null;
            
            // Keyed by the runtime type, so a base type and its derived types get separate
            // accessors.
            if (!cache.TryGetValue(type, out var typeAccessors))
            {
                typeAccessors = new Dictionary<string, Func<object, object>>();
                cache[type] = typeAccessors;
            }
            
            // The cache key leaves out bIsField, so the first request decides the kind: if Foo is
            // first read as a property, a later field request for Foo reuses that property
            // accessor.
            if (!typeAccessors.TryGetValue(propName, out var accessor))
            {
                accessor = CreateAccessor(type, propName, bIsField);
                typeAccessors[propName] = accessor;
            }

            return accessor?.Invoke(instance);
        }
        
        private static Func<object, object> CreateAccessor(Type type, string propName, bool bIsField)
        {
            try
            {
                var instance = Expression.Parameter(typeof(object), "instance");
                // Casts to the runtime type; the outer Convert to object boxes value-type results.
                var convert = Expression.Convert(instance, type);
					
                if(bIsField)
                {
                    // Expression.Field and Expression.Property throw when the name is missing,
                    // which the catch below turns into a null accessor.
                    return Expression.Lambda<Func<object, object>>(
                        Expression.Convert(Expression.Field(convert, propName), typeof(object)),
                        instance).Compile();
                }
                else
                {
                    return Expression.Lambda<Func<object, object>>(
                        Expression.Convert(Expression.Property(convert, propName), typeof(object)),
                        instance).Compile();
                }
            }
            catch
            {
                // fallback to null accessor if property/field doesn't exist
            }
            
            return null;
        }
    }
}
