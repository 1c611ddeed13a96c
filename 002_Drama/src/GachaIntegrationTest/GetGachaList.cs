/*
 * Sends one gacha list request through the ConnectBase it is given and exposes the result. Callers
 * call Request and then poll isDone. On success the callback stores the response before setting
 * isDone; on failure it throws, so isDone stays false.
 */
using System;
using UnityEngine;

namespace GachaIntegrationTest
{
    public class GetGachaList
    {
        public bool isDone { get; private set; }
        public bool isSuccess { get; private set; }
        public ServerWebResponse response { get; private set; }
        private ConnectBase m_Connector;

        public GetGachaList(ConnectBase connector)
        {
            m_Connector = connector;
            isDone = false;
            isSuccess = false;
        }

        public void Request()
        {
            m_Connector.Request(GameGachaRequest.Create(), OnGetGachaList, true);
        }

        private void OnGetGachaList(bool success, ServerWebResponse response)
        {
            isSuccess = success;
            if (isSuccess)
            {
                this.response = response;
            }
            else
            {
                throw new Exception("Gacha.do通信時にエラーが発生しました.");
            }
            isDone = true;
        }
    }
}
