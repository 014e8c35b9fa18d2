/*
 * Exposes one shared ConditionBuilder through the public condition property, which reads it from
 * an internal holder whose static constructor creates it before first use.
 */
namespace Addon.Common
{
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static partial class Condition
  {
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
    public static Condition.ConditionBuilder condition
    {
      get
      {
        // Every read returns the same instance rather than building a new one.
        return Startup.Condition.Builder;
      }
    }
  }
}

namespace Addon.Common.Startup
{
  internal static class Condition
  {
    internal static readonly Addon.Common.Condition.ConditionBuilder Builder;

    static Condition()
    {
      Builder = new Addon.Common.Condition.ConditionBuilder();
    }
  }
}
