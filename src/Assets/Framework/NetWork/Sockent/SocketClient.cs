/*
 * Keeps a TCP connection to one IP and port and exchanges frames made of a 4-byte length, in
 * BitConverter's machine byte order, followed by UTF-8 text. InitClient and reConnect call
 * connect, then start an async receive loop in which clientReceive hands each chunk to subpackage.
 * subpackage rebuilds whole packets across chunk boundaries and passes each one to the
 * ReceiveCallBack. The timer set by BeginTheTimer fires every 500 ms, sending a heartbeat and one
 * queued request. MyLostTime counts those heartbeats and is zeroed by connect; once it passes 3,
 * each tick calls reConnect. The socket itself lives in GameFactory and is shared by every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Linq;


public class SocketClient {
	/// <summary>
	/// Size of each receive buffer; a larger message simply arrives over several clientReceive
	/// calls.
	/// </summary>
	private const int byteSize = 1024;
	private byte[] clientSendBuffer=new byte[byteSize];
	//心跳定时器线程、延时发送线程和主线程共用发送缓冲区
	private readonly object sendLock=new object();
	private byte[] clientReceiveBuffer=new byte[byteSize];
	//接收完成标记
	private bool complete=true;
	private NetWork netWork=new NetWork();
	private ReceiveCallBack clientReceiveCallBack;
	/// <summary>
	/// Requests waiting to be sent, oldest first; delaySend sends and removes at most one per timer
	/// tick.
	/// </summary>
	private List<string> listRequest=new List<string>();
	private byte[] bufferNext;
	private byte[] buffer;
	//未收全的包头
	private byte[] head=new byte[0];
	/// <summary>
	/// Payload length read from the current frame's header. index counts the payload bytes copied
	/// into buffer so far, and the frame is done when the two are equal.
	/// </summary>
	private int lengthMax;
	private int lengthNow;
	private int index=0;
	/// <summary>
	/// Heartbeats sent since the last successful connect; see delegateSendMyPulse.
	/// </summary>
	public int MyLostTime;
	public bool start;

	private string text=string.Empty;
	
	
	public void InitClient(string ip,int port,ReceiveCallBack rcb)
	{
		netWork.remoteHost=ip;
		netWork.remotePort=port;
		clientReceiveCallBack = rcb;
		// connect runs synchronously and replaces the socket in GameFactory, so the receive below
		// starts on the new socket.
		bool isConnect = connect ();
		clientReceiveBuffer =new byte[byteSize];
		if(isConnect)
		{
			GameFactory.GetInstance ().clientSocket.BeginReceive (clientReceiveBuffer, 0, clientReceiveBuffer.Length, SocketFlags.None, new AsyncCallback (clientReceive), GameFactory.GetInstance ().clientSocket);
			GameFactory.GetInstance().login();
		}
	}
	
	
	// 获取从服务器端发送过来的消息
	private void clientReceive(IAsyncResult ar)
	{
		Socket receiveSocket = ar.AsyncState as Socket;
		int length = 0;
		string receiveMessage = string.Empty;
		// 一边接收一边解析消息
		try
		{
			length = receiveSocket.EndReceive(ar); //获取数据长度
		}
		catch (SocketException ex)
		{
			// On failure length stays 0, so the code below returns without starting another
			// receive.
			clientReceiveCallBack(null,true,ex.ToString(),0); // 通知接收数据出错
		}
		if (length  > 0)
		{
			// Copies out exactly the bytes received, because the 1024-byte buffer may be only
			// partly filled.
			byte[] final = new byte[length];
			Buffer.BlockCopy(clientReceiveBuffer, 0, final, 0, length); 
			// Parse errors, such as a negative length, are only logged, so the receive loop keeps
			// running.
			try
			{				
				subpackage (final);
			}
			catch(Exception e)
			{
				Debug.Log("e="+e);
			}
		}
		if (length == 0) return; //连接已断开，重连后再接收
		// A fresh buffer each round; finished packets were already copied into their own arrays.
		clientReceiveBuffer=new byte[byteSize];
		GameFactory.GetInstance().clientSocket.BeginReceive(clientReceiveBuffer, 0, clientReceiveBuffer.Length, SocketFlags.None, new AsyncCallback(clientReceive), GameFactory.GetInstance().clientSocket);
	}

	// 按实际收到的数据扩充缓冲区，最大不超过包长度
	private void growBuffer()
	{
		// Grows only when full. The doubling is done in long so it cannot overflow int, and Max(1,
		// ...) lets an empty buffer grow. Example: lengthMax 3000 with 1020 bytes held gives 2040,
		// then min(4080, 3000) = 3000, so a finished packet's buffer.Length equals lengthMax.
		if(index == buffer.Length)
		{
			long size = Math.Max(1L, (long)buffer.Length * 2);
			Array.Resize(ref buffer, (int)Math.Min(size, (long)lengthMax));
		}
	}

	/// <summary>
	/// complete true means the next byte starts a header; false means it continues the payload in
	/// buffer. Bytes left over after a finished packet are parsed by a recursive call.
	/// </summary>
	public void subpackage(byte[] byteBuffer)
	{
		if(complete)
		{
			// Header bytes split across chunks were kept in head. For example, 3 bytes followed by
			// a chunk of 7 are parsed together as 10.
			byteBuffer=head.Concat(byteBuffer).ToArray();
			if(byteBuffer.Length < 4) { head=byteBuffer; return; }
			head=new byte[0];
			byte[] byteLength=new byte[4];
			Buffer.BlockCopy(byteBuffer,0,byteLength,0,4);
			lengthMax=BitConverter.ToInt32(byteLength,0);
			if(lengthMax < 0)
			{
				throw new InvalidDataException("length=" + lengthMax);
			}
			// An empty packet is reported at once, and the rest of the chunk is parsed as the next
			// frame.
			if(lengthMax == 0)
			{
				clientReceiveCallBack(new byte[0],false,null,0);
				subpackage(byteBuffer.Skip(4).ToArray());
				return;
			}
			index=0;
			complete=false;
			// Starts with only as much room as this chunk can fill, and growBuffer enlarges it as
			// later chunks arrive. A chunk of exactly 4 bytes gives an empty buffer.
			buffer=new byte[Math.Min(lengthMax, byteBuffer.Length-4)];
			for(int i=4;i < byteBuffer.Length;i++)
			{
				if(lengthMax > index)
				{
					growBuffer();
					buffer[index]=byteBuffer[i];
					index++;
					if(lengthMax == index)
					{
						complete=true;
						clientReceiveCallBack(buffer,false,null,buffer.Length);
						// Bytes past the end of this packet belong to the next frame.
						if(byteBuffer.Length > i+1)
						{
							bufferNext=new byte[byteBuffer.Length-i-1];
							Buffer.BlockCopy (byteBuffer, i+1, bufferNext, 0, byteBuffer.Length-i-1);
							subpackage(bufferNext);
						}
						break;
					}
					else
					{
						complete=false;
					}
				}
			}
		}
		else
		{
			// Continuation: appends to the packet that an earlier chunk started.
			for(int i=0;i < byteBuffer.Length;i++)
			{
				if(lengthMax > index)
				{
					growBuffer();
					buffer[index]=byteBuffer[i];
					index++;
					if(lengthMax == index)
					{
						complete=true;
						clientReceiveCallBack(buffer,false,null,buffer.Length);
						if(byteBuffer.Length > i+1)
						{
							bufferNext=new byte[byteBuffer.Length-i-1];
							Buffer.BlockCopy (byteBuffer, i+1, bufferNext, 0, byteBuffer.Length-i-1);
							subpackage(bufferNext);
						}
						break;
					}
					else
					{
						complete=false;
					}
				}
			}
		}
	}
	
	// 发送客户端向服务器端发送的消息
	public void ClientSendMessage(string msg)
	{
		// Nothing is sent while disconnected, and empty messages are skipped.
		if (GameFactory.GetInstance().clientSocket.Connected)
		{
			try
			{
				lock(sendLock)
				if(msg!=string.Empty)
				{
					clientSendBuffer = new byte[byteSize];
					clientSendBuffer = Encoding.UTF8.GetBytes(msg);        
					byte[] byteLength = new byte[4];
					byte[] byteClient = new byte[byteLength.Length + clientSendBuffer.Length];
					// The header holds the UTF-8 byte count, not the character count: "你好" is 6
					// bytes, so its frame is 10 bytes.
					byteLength = BitConverter.GetBytes(clientSendBuffer.Length);
					Buffer.BlockCopy(byteLength, 0, byteClient, 0, 4);
					Buffer.BlockCopy(clientSendBuffer, 0, byteClient, 4, clientSendBuffer.Length);
					GameFactory.GetInstance().clientSocket.BeginSend(byteClient, 0, byteClient.Length, SocketFlags.None, new AsyncCallback(SendMsg), GameFactory.GetInstance().clientSocket);
				}
			}
			catch(Exception e1)
			{
				Debug.Log("e1="+e1.Message);
			}
		}
		else
		{
			//无网络连接
		}
	}
	
	//执行发送命令
	public void ClientSendMessageObj()
	{
		try
		{
			ClientSendMessage(SendSocket.heart());
			
		}
		catch(Exception e1)
		{
			Debug.Log("e1="+e1.Message);
		}
	}
	
	// 发送消息
	private void SendMsg(IAsyncResult ar)
	{
		// AsyncState is the socket that was passed to BeginSend, so EndSend runs on that socket
		// even if GameFactory has since swapped in a new one.
		Socket clientSocket = ar.AsyncState as Socket;
		clientSocket.EndSend(ar);
	}
	//开启定时器
	public void BeginTheTimer(){
		// First tick after 1000 ms, then every 500 ms; the Timer is kept in GameFactory.t.
		Int32 testValue = 7;  
		GameFactory.GetInstance().t =
			new System.Threading.Timer(new System.Threading.TimerCallback(testTheNet), testValue, 1000, 500);  
	}
	
	public void testTheNet(object myobject){
		//创建线程
		Thread thread = new Thread(new ThreadStart(delaySend));
		thread.Start(); 
		delegateSendMyPulse();
	}
	
	//发送心跳包
	public void delegateSendMyPulse()
	{
		ClientSendMessageObj ();
		MyLostTime ++;
		// Only connect zeroes the count here. Without a reset, the fourth heartbeat and every
		// later one call reConnect and then set tipsModel.netWork to false.
		if(MyLostTime > 3)
		{
			reConnect();
			GameFactory.GetInstance().tipsModel.netWork=false;
		}
	}

	/// <summary>
	/// Uses the same framing as ClientSendMessage, but has no connection check and skips only null,
	/// so an empty string goes out as a zero-length frame.
	/// </summary>
	public void send(string msg){
		lock(sendLock)
		if(msg!=null)
		{
		clientSendBuffer = new byte[byteSize];
		clientSendBuffer = Encoding.UTF8.GetBytes(msg);   
		byte[] byteLength = new byte[4];
		byte[] byteClient = new byte[byteLength.Length + clientSendBuffer.Length];
		byteLength = BitConverter.GetBytes(clientSendBuffer.Length);
		//绑定字节包长度 +实际数据包  byteClient
		Buffer.BlockCopy(byteLength, 0, byteClient, 0, 4);
		Buffer.BlockCopy(clientSendBuffer, 0, byteClient, 4, clientSendBuffer.Length);
		GameFactory.GetInstance().clientSocket.BeginSend(byteClient, 0, byteClient.Length, SocketFlags.None, new AsyncCallback(SendMsg), GameFactory.GetInstance().clientSocket);
		}
	}

	//线程中发送队列里的第一条请求
	public void delaySend(){
		lock(sendLock)
		if(listRequest.Count>0)
		{
			clientSendBuffer = new byte[byteSize];
			clientSendBuffer = Encoding.UTF8.GetBytes(listRequest[0]);          
			byte[] byteLength = new byte[4];
			byte[] byteClient = new byte[byteLength.Length + clientSendBuffer.Length];
			byteLength = BitConverter.GetBytes(clientSendBuffer.Length);
			//绑定字节包长度 +实际数据包  byteClient
			Buffer.BlockCopy(byteLength, 0, byteClient, 0, 4);
			Buffer.BlockCopy(clientSendBuffer, 0, byteClient, 4, clientSendBuffer.Length);
			GameFactory.GetInstance().clientSocket.BeginSend(byteClient, 0, byteClient.Length, SocketFlags.None, new AsyncCallback(SendMsg), GameFactory.GetInstance().clientSocket);
			// The request is removed only after BeginSend has returned.
			listRequest.RemoveAt(0);
		}
	}
	
	//客户端连接服务器
	public bool connect()
	{
		bool isSuccess = false;
		// A new socket is created on every call, so a reconnect never reuses the old one.
		GameFactory.GetInstance().clientSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		// remoteHost must be a numeric IP address; Parse runs before the try, so a bad value
		// throws to the caller.
		IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(netWork.remoteHost), netWork.remotePort);
		try
		{
			if(!start)
			{
				start = true;
			}
			// A blocking connect on whichever thread calls it, including the timer thread through
			// reConnect.
			GameFactory.GetInstance ().clientSocket.Connect(ipep);
			if(GameFactory.GetInstance().clientSocket.Connected)
			{ 	
				MyLostTime = 0;
				isSuccess = true;
				GameFactory.GetInstance().tipsModel.netWork=true;
				//连接成功
			}
			else
			{
				//连接失败
			}
		}
		catch(Exception e2)
		{
			UnityEngine.Debug.Log("e2="+e2.Message);
			GameFactory.GetInstance().tipsModel.netWork=false;
		}
		return isSuccess;
	}
	
	
	/// <summary>
	/// 重新连接 
	/// </summary>
	public void reConnect()
	{
		try
		{
			// When the socket is down, this reconnects, restarts the receive loop and logs in;
			// when it is still up, it only logs in again.
			if(!GameFactory.GetInstance().clientSocket.Connected)
			{
				bool isConnect = connect();
				if(isConnect)
				{
					GameFactory.GetInstance().clientSocket.BeginReceive(clientReceiveBuffer, 0, clientReceiveBuffer.Length, SocketFlags.None, new AsyncCallback(clientReceive), GameFactory.GetInstance().clientSocket);
					GameFactory.GetInstance().login();
				}
			}
			else
			{
				GameFactory.GetInstance().login();
				GameFactory.GetInstance().tipsModel.netWork=true;
			}
			
		}
		catch(Exception e3)
		{
			UnityEngine.Debug.Log("e3="+e3.Message);
			GameFactory.GetInstance().tipsModel.netWork=false;
		}
		
	}
}
