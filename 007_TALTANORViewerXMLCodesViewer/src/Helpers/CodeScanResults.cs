/*
 * Plain data holders for scan results: one results object lists system analyses, each with header
 * and name text and its own list of code and description pairs.
 */
using System.Collections.Generic;

namespace TALTANOR.Viewer.XMLCodesViewer.Helpers
{
    public class CodeScanResults
    {
        /// <summary>
        /// Starts null, so the list must be assigned before anything is added.
        /// </summary>
        public List<SystemAnalysis> SystemAnalyses { get; set; }
    }

    public class SystemAnalysis
    {
        public string SystemHeader { get; set; }
        public string SystemName { get; set; }
        public List<CodeScan> CodeScans { get; set; } 
    }

    public class CodeScan
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
