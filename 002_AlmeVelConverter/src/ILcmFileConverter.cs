namespace AlmeVel.Converter
{
    /// <summary>
    /// Converts an LCM recording into a scanner movie (SCM) stream.
    /// </summary>
    public interface ILcmFileConverter
    {
        System.IO.MemoryStream ConvertLcmFileToScmMemoryStream(string filePath);
    }
}
