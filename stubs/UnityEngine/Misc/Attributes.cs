// Stands in for UnityEngine's editor attributes on scripts and fields; they only mark.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		/// <summary>
		/// This stub takes only one type per attribute, while Unity's RequireComponent also takes
		/// two or three types.
		/// </summary>
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public readonly string menuName;
		public AddComponentMenu(string menuName) { this.menuName = menuName; }
	}
}
