/*
 * Runs queued SmartFox callbacks on Unity's main loop, one entry per frame. Each entry's first
 * element picks the handler and its second is the payload. Because Update clears the shared
 * queueExecutable flag before dispatching, nothing more is dequeued until the flag is set true
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System; //引用命名空间 

public class Queue : MonoBehaviour {
	
	private static Dictionary<string, int> ha;

	

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		if (GameFactory.GetInstance().queueExecutable && GameFactory.GetInstance().smartFoxCallBackQueue.Count > 0)
		{
			GameFactory.GetInstance().queueExecutable = false;
			// An entry whose tag matches neither case is still removed below, without any handler
			// running.
			switch (GameFactory.GetInstance().smartFoxCallBackQueue[0][0])
			{
				case "smartCallbackJoinMemoryRoom":
					SmartFoxCallBackExecutable.smartCallbackJoinMemoryRoom(GameFactory.GetInstance().smartFoxCallBackQueue[0][1]);
					break;
				case "smartCallbackJoinGame":
					SmartFoxCallBackExecutable.smartCallbackJoinGame(GameFactory.GetInstance().smartFoxCallBackQueue[0][1]);
					break;
				
			}
			GameFactory.GetInstance().smartFoxCallBackQueue.RemoveAt(0);
		}
	}
}
