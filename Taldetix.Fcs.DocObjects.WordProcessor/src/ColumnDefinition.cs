using System;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
  /// <summary>
  /// The ColumnDefinition structure.
  /// </summary>
  public struct ColumnDefinition
  {
    ///<exclude/>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(Object obj)
    {
      // The cast throws when obj is null or not a ColumnDefinition, rather than returning false.
      ColumnDefinition other = (ColumnDefinition)obj;
      return (m_Width == other.m_Width && m_SpaceToRight == other.m_SpaceToRight);
    }
    ///<exclude/>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator == (ColumnDefinition left, ColumnDefinition right)
	  {
      return (left.Equals(right));
    }
    ///<exclude/>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator != (ColumnDefinition left, ColumnDefinition right)
    {
      return (!left.Equals(right));
    }
    ///<exclude/>
    public override int GetHashCode()
    {
      // The hash is the XOR of the two fields, so a 1440 wide column with 720 to its right hashes
      // the same as a 720 wide one with 1440 to its right; Equals then tells them apart.
      return (int)m_SpaceToRight ^ (int)m_Width;
    }
    /// <summary>
    /// The width for the column in twips.
    /// </summary>
    public int Width
    {
      get
      {
        return m_Width;
      }
      set
      {
        m_Width = value;
      }
    }
    /// <summary>
    /// The space between this column and the one to the right of 
    /// it in twips.
    /// </summary>
    public int SpaceToRight
    {
      get
      {
        return m_SpaceToRight;
      }
      set
      {
        m_SpaceToRight = value;
      }
    }
    /// <summary>
    /// Internal field.
    /// </summary>
    private int m_Width;
    /// <summary>
    /// Internal field.
    /// </summary>
    private int m_SpaceToRight;
  }
}
