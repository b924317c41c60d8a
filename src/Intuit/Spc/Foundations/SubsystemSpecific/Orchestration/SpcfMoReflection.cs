/*
 * Returns the nested types that Type.GetMembers reports for a type, which are only the public
 * ones: a first pass counts NestedType members to size the array, and a second resolves each one
 * by its "Outer+Inner" name through the given type's module.
 */
using System;
using System.Reflection;

using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.SubsystemSpecific.Orchestration
{
	public class SpcfMoReflection
	{
		public SpcfMoReflection()
		{
		}

		public static Type[] GetClasses(Type aClass)
		{
			SpcfParamValidator.CheckIsNotNull(aClass, "aClass");
			Module mod = aClass.Module;
			MemberInfo[] miArray = aClass.GetMembers(); 
			int size = 0;
			foreach (MemberInfo mi in miArray)
			{
				if (mi.MemberType == MemberTypes.NestedType)
				{
					size++;
				}
			}
			Type[] classes = new Type[size];
			size = 0;

			foreach (MemberInfo mi in miArray)
			{
				if (mi.MemberType == MemberTypes.NestedType)
				{
					Type t = mi.ReflectedType;
					String referenceName = t.FullName + "+" + mi.Name;
					Type nested = mod.GetType(referenceName);
					classes[size] = nested;
					size++;
				}
			}
			return classes;
		}
	}
}
