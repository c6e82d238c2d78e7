namespace TALTANOR.Common
{
	/// <summary>
	/// Kind of a saved diagnostic file. DortatroFile takes it from the extension; the file lists
	/// also use the preset and data-management kinds.
	/// </summary>
	public enum DortatroFileType
	{
		Unknown,
		Labscope,
		LSPIScope,
		LabscopePreset,
		LSPIPreset,
		Image,
		Scanner,
		Codes,
		Pids,
		Preset,
		Cascade,
		Header,
		Meni,
		OTA,
		Snapshot,
		Zip,
		Graph
	}
}
