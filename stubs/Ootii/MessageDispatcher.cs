// Stand-in for the com.ootii.Messages namespace, which two scripts import without using any of its members.
namespace com.ootii.Messages
{
    public static class MessageDispatcher
    {
    }
}
