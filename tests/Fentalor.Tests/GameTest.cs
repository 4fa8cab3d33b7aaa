using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Fentalor.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fentalor.Tests
{
	// 1 テスト: 空のセーブフォルダ、何もないエンジン、このマシンのサーバー
	public abstract class GameTest : IDisposable
	{
		static Fentalor.Stubs.GameServer sServer;
		readonly string mPath;
		readonly TextWriter mConsole;
		readonly StringWriter mOut = new StringWriter();

		protected GameTest()
		{
			if (sServer == null) sServer = new Fentalor.Stubs.GameServer(0);
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", sServer.host);
			Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
			mPath = Path.Combine(Path.GetTempPath(), "fentalor-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", mPath);
			mConsole = Console.Out;
			Console.SetOut(mOut);
			Player.Reset();
		}

		protected static string serverHost { get { return sServer.host; } }

		// 誰も待っていないポート
		protected static string ClosedHost()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return "127.0.0.1:" + port;
		}

		protected static void PointServerAt(string host) { Environment.SetEnvironmentVariable("UNITY_WWW_HOST", host); }

		// 最初のシーンから (消えないオブジェクトを作って)
		protected string Start(string scene, params string[] commands)
		{
			int from = mOut.GetStringBuilder().Length;
			Player.Start(scene);
			Run(commands);
			return mOut.GetStringBuilder().ToString(from, mOut.GetStringBuilder().Length - from);
		}

		// コマンドを打ち、その間の出力を返す
		protected string Run(params string[] commands)
		{
			int from = mOut.GetStringBuilder().Length;
			foreach (string command in commands) Player.Run(command);
			return mOut.GetStringBuilder().ToString(from, mOut.GetStringBuilder().Length - from);
		}

		protected static T Find<T>(string path) where T : Component
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null, "no active object " + path);
			return go.GetComponent<T>();
		}

		// セーブデータをファイルから読み直す
		protected static T Reload<T>() where T : ISaveData, new()
		{
			T data = new T();
			Assert.True(data.Load());
			return data;
		}

		protected static string Text(string path) { return Find<UILabel>(path).text; }
		// 揺れる絵の中心が止まった位置から離れている点の数 (show と同じ)
		protected static float Jiggle(string path) { return Player.CentreOffset(Find<MeshFilter>(path)); }
		protected static bool Active(string path) { return GameObject.Find(path) != null; }

		public void Dispose()
		{
			Console.SetOut(mConsole);
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
			if (Directory.Exists(mPath)) Directory.Delete(mPath, true);
		}
	}
}
