/*
 * Holds one region entry: a three-letter code, a numeric code, six per-culture names, and a
 * writable Name that both constructors start as an empty string.
 */
namespace RallaLin.Models
{
	internal class AlsaDexRegionModel
	{
		/// <summary>
		/// With this constructor the codes and per-culture names stay null, and code outside the
		/// class cannot set the two codes afterwards.
		/// </summary>
		public AlsaDexRegionModel()
		{
			Name = string.Empty;
		}

		public AlsaDexRegionModel(string threeLetterCode, string numericCode, string enUSName, string enGBName, string deDEName, string frFRName, string esESName, string itITName)
		{
			ThreeLetterCode = threeLetterCode;
			NumericCode = numericCode;
			EnUSName = enUSName;
			EnGBName = enGBName;
			DeDEName = deDEName;
			FrFRName = frFRName;
			EsESName = esESName;
			ItITName = itITName;
			Name = string.Empty;
		}

		public string Name { get; set; }

		public string EnUSName { get; set; }

		public string EnGBName { get; set; }

		public string DeDEName { get; set; }

		public string FrFRName { get; set; }

		public string EsESName { get; set; }

		public string ItITName { get; set; }

		public string ThreeLetterCode { get; private set; }

		public string NumericCode { get; private set; }
	}
}
