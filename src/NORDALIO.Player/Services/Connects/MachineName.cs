/*
 * Parses a machine name into a group number and a machine number, compares names by those two
 * values only, and packs them into one integer index with group in the high bits.
 */
using System;
using System.Collections.Generic;
using NORDALIO.General.Domain;
using NORDALIO.Security.Utils;

namespace NORDALIO.Player.Services.Connects
{
	public class MachineName
	{

		/// <summary>
		/// 机器分组编号
		/// 通过检索分组编号，在同一网络中可以进行多组机器通信
		/// </summary>
		public int Group { get; private set; } = 1;
		public MachineName(string name)
		{
			Init(name);
		}
		public MachineName()
		{

		}

		/// <summary>
		/// Example: "M1612" gives digits "1612", and the first '6' at or after position 1 splits
		/// them into group "1" and number "12", so Group is 1, Num is 12 and Correct is true. Names
		/// shorter than 4 characters, not numeric after the first character, or with no '6' before
		/// the last digit return early with Group 1, Num 0 and Correct false.
		/// </summary>
		public void Init(string name)
		{
			if (name.IsNullOrWhiteSpace())
				return;
			Name = name;
			if (name.Length < 4)
				return;
			var numstr = name[1..];
			if (!numstr.IsNumeric())
				return;
			var split = numstr.IndexOf('6', 1);
			if (split >= numstr.Length - 1 || split < 0)
				return;
			var groupS = numstr[..split];
			var numS = numstr.Substring(split + 1, numstr.Length - split - 1);
			if (int.TryParse(groupS, out int group))
				Group = group;
			else
				Correct = true;
			if (int.TryParse(numS, out int num))
				Num = num;
			else
				Correct = true;
			// Correct has collected parse failures above, so flipping it leaves true only when
			// both parts parsed.
			Correct = !Correct;
		}
		public int ConverNum => GetMachineIndex(Group, Num);
		public bool Correct { get; private set; }

		public string Name { get; private set; }

		public int Num { get; private set; }
		/// <summary>
		/// Example: group 1 and index 12 give (1 &lt;&lt; 8) | 12 = 268; only the low 8 bits of
		/// index are kept.
		/// </summary>
		public static int GetMachineIndex(int group, int index)
		{
			return (group << 8) | (index & 0xFF);
		}
		public static bool IsSameGroup(int machineIndex, int currentGroup)
		{
			return (machineIndex >> 8) == currentGroup;
		}
		public static int GetMachineGroup(int index)
		{
			return index >> 8;
		}

		public override bool Equals(object obj)
		{
			if (obj is MachineName tar)
				return this == tar;
			return base.Equals(obj);
		}

		/// <summary>
		/// Name is ignored; a null right side compares as an unparsed name with Group 1 and Num 0.
		/// </summary>
		public static bool operator ==(MachineName o1, MachineName o2)
		{
			o2 = o2 ?? new MachineName("");
			return o1.Num == o2.Num && o1.Group == o2.Group;
		}

		public static bool operator !=(MachineName o1, MachineName o2)
		{
			o2 = o2 ?? new MachineName("");
			return o1.Num != o2.Num || o1.Group != o2.Group;
		}
		public override string ToString()
		{
			return Name;
		}

		public override int GetHashCode()
		{
			int hashCode = -1097571063;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
			return hashCode;
		}
	}

	public static class MachineNameHepler
    {
		public static MachineName InitDefault(this MachineName m)
        {
			m.Init(LocalMachineHelper.GetComputerName());
			return m;
        }
    }
}
