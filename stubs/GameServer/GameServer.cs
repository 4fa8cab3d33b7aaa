// Stand-in for the game's HTTP servers: login, invite, PIN and the asset-bundle files.
// An HttpListener on 127.0.0.1 answering as the real servers did, state kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Fentalor.Stubs
{
	public class GameServer : IDisposable
	{
		const string ID_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		// invite rewards waiting for an account
		class Account
		{
			public int invitePoint;
			public int inviteCount;
			public bool usedInvite;
		}

		readonly object mLock = new object();
		readonly Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
		readonly Random mRandom = new Random();
		HttpListener mListener;
		Thread mThread;
		int mPort;

		public int port { get { return mPort; } }
		public string host { get { return "127.0.0.1:" + mPort; } }

		// port 0 picks a free one
		public GameServer(int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			mPort = port;
			mListener = new HttpListener();
			mListener.Prefixes.Add("http://127.0.0.1:" + mPort + "/");
			mListener.Start();
			mThread = new Thread(Serve);
			mThread.IsBackground = true;
			mThread.Start();
		}

		public void Stop()
		{
			if (mListener == null)
				return;
			mListener.Close();
			mListener = null;
		}

		public void Dispose()
		{
			Stop();
		}

		void Serve()
		{
			HttpListener listener = mListener;
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }	// stopped
				try { Answer(context); }
				catch (Exception) { }	// the client went away
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			string text = null;
			string contentType = "text/plain; charset=utf-8";
			if (path == "/fentalor/login.php")
				text = Login(request.QueryString["account_id"] ?? "");
			else if (path == "/fentalor/invite.php")
				text = Invite(request.QueryString["account_id"] ?? "", request.QueryString["invite_id"] ?? "");
			else if (path == "/mobile/fentalor/pin.aspx")
				text = Pin(request.QueryString["type"]);
			else if (path.EndsWith(".unity3d", StringComparison.Ordinal))
			{
				// one blank atlas named after the file
				text = Path.GetFileNameWithoutExtension(path) + ": UIAtlas";
				contentType = "application/octet-stream";
			}
			if (text == null)
			{
				response.StatusCode = 404;
				response.Close();
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.ContentType = contentType;
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		// "ID,invitePoint,inviteCount"; the rewards are cleared once told
		string Login(string id)
		{
			lock (mLock)
			{
				if (id.Length == 0)
				{
					do id = RandomString(ID_CHARS, 9); while (mAccounts.ContainsKey(id));
				}
				Account account = GetAccount(id);
				string text = id + "," + account.invitePoint + "," + account.inviteCount;
				account.invitePoint = 0;
				account.inviteCount = 0;
				return text;
			}
		}

		// "1" when inviteId is another known account and id has not used one yet, else "0"
		string Invite(string id, string inviteId)
		{
			lock (mLock)
			{
				Account account;
				if (id.Length == 0 || inviteId == id || !mAccounts.TryGetValue(inviteId, out account))
					return "0";
				Account self = GetAccount(id);
				if (self.usedInvite)
					return "0";
				self.usedInvite = true;
				account.invitePoint += 500;
				account.inviteCount += 1;
				return "1";
			}
		}

		// "1,<20 digits>" for type 1 or 2, else "0,"
		string Pin(string type)
		{
			if (type != "1" && type != "2")
				return "0,";
			lock (mLock)
			{
				// never all zeros: the game's "no PIN yet"
				return "1," + RandomString("123456789", 1) + RandomString("0123456789", 19);
			}
		}

		Account GetAccount(string id)
		{
			Account account;
			if (!mAccounts.TryGetValue(id, out account))
			{
				account = new Account();
				mAccounts[id] = account;
			}
			return account;
		}

		string RandomString(string chars, int length)
		{
			StringBuilder builder = new StringBuilder(length);
			for (int i = 0; i < length; i++)
				builder.Append(chars[mRandom.Next(chars.Length)]);
			return builder.ToString();
		}
	}
}
