/*
 * An empty serializable message type whose instances carry no data beyond their type.
 */
using System;
using System.Net.Sockets;


using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


namespace GallaNix
{
    [Serializable]
    public class HeartBeatMessage
    {
    }

   
}
