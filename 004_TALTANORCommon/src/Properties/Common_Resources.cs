namespace TALTANOR.Common.Properties
{
	/// <summary>
	/// Display strings of TALTANOR.Common.
	/// </summary>
	public static class Common_Resources
	{
		public static string Text_Date
		{
			get { return "Date"; }
		}
	}
}
