/*
 * Copy-assigns one native buffer from another by delegating to Module1.CopyNativeBuffer.
 */
namespace std
{
  internal unsafe struct NativeBuffer
  {
    public static void CopyAssign(NativeBuffer* pThis, NativeBuffer* other)
    {
      Module1.CopyNativeBuffer(pThis, other);
    }
  }
}
