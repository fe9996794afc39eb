// Replaces the Wireless Messaging API types (javax.wireless.messaging) with the members the program calls.
namespace javax.wireless.messaging
{
    public interface Message
    {
        /// <summary>A received message's sender, a message to send's receiver, as sms://number[:port].</summary>
        string getAddress();
    }

    public interface TextMessage : Message
    {
        string getPayloadText();
        void setPayloadText(string data);
    }

    public interface BinaryMessage : Message
    {
        byte[] getPayloadData();
        void setPayloadData(byte[] data);
    }

    public interface MessageListener
    {
        void notifyIncomingMessage(MessageConnection conn);
    }

    public interface MessageConnection : javax.microedition.io.Connection
    {
        Message newMessage(string type, string address);
        void send(Message msg);
        Message receive();
        void setMessageListener(MessageListener l);
    }
}
