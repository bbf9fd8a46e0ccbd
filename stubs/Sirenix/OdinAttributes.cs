// Stand-in for Odin Inspector: the inspector attributes the scripts carry (no behaviour outside the editor).
using System;

namespace Sirenix.OdinInspector
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class RequiredAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class AssetsOnlyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class SceneObjectsOnlyAttribute : Attribute { }
}
