//SocketClient 连接的服务器地址
public class NetWork {
	public string remoteHost;
	public int remotePort;
}

//SocketClient 收到数据（或出错）时的回调
public delegate void ReceiveCallBack(byte[] data, bool error, string message, int length);
