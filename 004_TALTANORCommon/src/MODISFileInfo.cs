namespace TALTANOR.Common
{
	/// <summary>
	/// Tables the MODIS header indexes point into. A year is stored as its offset from
	/// MODISFiles_BaseYear; make, sensor and condition as positions in their lists.
	/// </summary>
	public static class MODISFileInfo
	{
		/// <summary>
		/// Index value of a field with nothing selected (0xFFFFFC19 as stored).
		/// </summary>
		public const int NOTATION_FILED_NO_SELECTION = -999;

		public static int MODISFiles_BaseYear = 1980;

		public static string YearOther = "Other";

		public static string[] ListOfMakes = new string[]
		{
			"Acura", "Audi", "BMW", "Buick", "Cadillac", "Chevrolet", "Chrysler", "Dodge", "Ford",
			"GMC", "Honda", "Hyundai", "Jeep", "Kia", "Lexus", "Lincoln", "Mazda", "Mercedes-Benz",
			"Mitsubishi", "Nissan", "Subaru", "Toyota", "Volkswagen", "Volvo", "Other"
		};

		public static string[] ListOfSensors = new string[]
		{
			"Ignition Primary", "Ignition Secondary", "Fuel Injector", "Oxygen Sensor", "MAF Sensor",
			"MAP Sensor", "Throttle Position Sensor", "Crankshaft Sensor", "Camshaft Sensor",
			"Battery", "Starter", "Alternator", "Other"
		};

		public static string[] ListOfConditions = new string[]
		{
			"Good", "Bad", "Intermittent", "Unknown"
		};
	}
}
