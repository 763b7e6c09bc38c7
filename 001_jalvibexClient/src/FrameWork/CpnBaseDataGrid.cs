/*
 * Derives from CpnBase and adds nothing, so it behaves like CpnBase.
 */
using System.Linq.Expressions;

namespace jalvibex.Client.FrameWork
{
  public class CpnBaseDataGrid:CpnBase
  {
  }
}
