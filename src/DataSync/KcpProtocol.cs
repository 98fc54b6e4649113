using Utility;

namespace DataSync{
	public enum KcpProtocol{
			ClientConnect = 0xDC47,//服务器接受内核连接
			ClientDisconnect = 0xDC48,//服务器接受内核断开
			DistributeId = 0xDC49,//服务器下发用户ID
			ServerDisconnect = 0xDC4A,//服务器断开内核
			KcpDataPackage = 0xDC4B,//内核传递数据
			ACK = 0xDC4C,//确认
			HeartBeat = 0xDC4D //心跳
	}
}
