namespace FileScripting
{
    /// <summary>
    /// Which script FileScriptRunner reads: the one run before the sync, or the one run after it.
    /// </summary>
    internal enum ScriptKind
    {
        执行前,
        执行後
    }
}
