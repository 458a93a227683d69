using System;

namespace ValdaTia
{
  /// <summary>
  /// Defines the linkage of a SubVi to an LLB file and the displayed name in the palettes with additional PNG-file for palette button. 
  /// </summary>
  internal class LabViewLLBAttribute : System.Attribute
  {
    /// <summary>
    /// LLB file name. Path information is ignored. Path will be searched automatically.
    /// </summary>
    public string FileName;

    /// <summary>
    /// Display name shown in the LabView palette (optional).
    /// </summary>
    public string DisplayName;

    /// <summary>
    /// PNG file to display as palette button (optional).
    /// </summary>
    public string PNGName;
  }
}
