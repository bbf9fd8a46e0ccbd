// Stand-in for Anti-Cheat Toolkit: ObscuredInt, here a plain int with the conversions the scripts use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		int _value;

		public static implicit operator ObscuredInt(int value) => new ObscuredInt { _value = value };
		public static implicit operator int(ObscuredInt value) => value._value;

		public override string ToString() => _value.ToString();
	}
}
