/*
 * Holds one shared EitherBuilder, created by the static constructor before the field is first
 * read.
 */
namespace Addon.Common.Startup
{
  internal static class Utilities
  {
    internal static readonly FSharpx.Choice.EitherBuilder Either;

    static Utilities()
    {
      Either = new FSharpx.Choice.EitherBuilder();
    }
  }
}
