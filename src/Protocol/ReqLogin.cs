/*
 * Holds a uid in a serializable object; unlike the requests, it has no send method of its own.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

namespace Protocol
{
    [Serializable]
    public class ReqLogin
    {
        public string uid;

        public ReqLogin(string id)
        {
            uid = id;
        }
    }
}
