/*
 * Holds one message envelope: a numeric type, a client id, a parser selector and a JSON string
 * payload.
 */
using UnityEngine;

public class BaseMsg
    {
        public int msgType { get; set; }
        //是用户发送消息时客户端的id
        public string clintId { get; set; }
        //客户端根据这个选择解析器
        public string mate_type { get; set; }
        //其他数据
        public string json_object { get; set; }

        public int getMsgType()
        {
            return msgType;
        }

    }
