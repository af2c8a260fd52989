using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
	/// <summary>
	/// The ten window strata as assembly-neutral data: layer i is named after
	/// the EWindowType value i.
	/// </summary>
	public static class LayerManager
	{
		/// <summary>The stratum count; layer indices run 0..LayerCount-1.</summary>
		public const int LayerCount = 10;

		/// <summary>The stratum names in EWindowType order.</summary>
		public static IReadOnlyList<string> LayerNames
		{
			get
			{
				return Names;
			}
		}


		/// <summary>The stratum name an EWindowType maps to; throws for a value with no layer.</summary>
		public static string GetLayerName(EWindowType type)
		{
			// Values are checked by their integer cast, so an undefined enum value outside 0..9
			// throws instead of indexing past the table.
			int index = (int)type;
			if (index < 0 || index >= LayerCount)
			{
				throw new ArgumentOutOfRangeException("type", "EWindowType." + type.ToString() + " has no layer.");
			}
			return Names[index];
		}

		/// <summary>False for a value with no layer.</summary>
		public static bool HasLayer(EWindowType type)
		{
			int index = (int)type;
			return index >= 0 && index < LayerCount;
		}


		private static string[] BuildNames()
		{
			string[] names = new string[LayerCount];
			for (int index = 0; index < LayerCount; index++)
			{
				// Layer names come from enum ToString, so renaming an EWindowType member renames
				// its layer; a value 0..9 with no member yields its number as text.
				names[index] = ((EWindowType)index).ToString();
			}
			return names;
		}

		/// <summary>
		/// Built once at type load; every reader shares this array.
		/// </summary>
		private static readonly string[] Names = BuildNames();
	}
}
