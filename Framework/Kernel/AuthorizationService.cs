using System.Collections;

namespace Framework.Kernel
{
  /// <summary>Permission masks: point N (1, 2, ...) is bit N-1 of the mask.</summary>
  public static class AuthorizationService
  {
    public static bool Check( BitArray mask, int point )
    {
      return point > 0 && point <= mask.Length && mask[point - 1];
    }
  }
}
