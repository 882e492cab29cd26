// Stand-in for the internet time service the daily gift asks for today's date (the game reaches it as an
// HTTP proxy): answers any HTTP request with this machine's local date and time, in the service's
// "t0=...; nyear=...; ..." form. Plain own code.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeService
{
	public static string Answer(DateTime now)
	{
		long t0 = new DateTimeOffset(now).ToUnixTimeMilliseconds();
		return "t0=" + t0 + "; nyear=" + now.Year + "; nmonth=" + now.Month + "; nday=" + now.Day
			+ "; nwday=" + (int)now.DayOfWeek + "; nhrs=" + now.Hour + "; nmin=" + now.Minute + "; nsec=" + now.Second + ";";
	}

	// Serves on 127.0.0.1:port until the token is cancelled; one request per connection.
	public static void Serve(int port, CancellationToken token)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("TimeServer listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		using (token.Register(listener.Stop)) {
			while (!token.IsCancellationRequested) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient();
				} catch (SocketException) {
					break;
				} catch (ObjectDisposedException) {
					break;
				}
				using (client) {
					try {
						Reply(client);
					} catch (Exception e) {
						Console.WriteLine("TimeServer: " + e.Message);
					}
				}
			}
		}
	}

	static void Reply(TcpClient client)
	{
		NetworkStream stream = client.GetStream();
		stream.ReadTimeout = 5000;
		// Read the request head (up to the blank line); the request itself does not matter.
		StringBuilder head = new StringBuilder();
		byte[] buffer = new byte[4096];
		while (!head.ToString().Contains("\r\n\r\n")) {
			int n = stream.Read(buffer, 0, buffer.Length);
			if (n <= 0) {
				break;
			}
			head.Append(Encoding.ASCII.GetString(buffer, 0, n));
		}
		byte[] body = Encoding.ASCII.GetBytes(Answer(DateTime.Now));
		string response = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		byte[] top = Encoding.ASCII.GetBytes(response);
		stream.Write(top, 0, top.Length);
		stream.Write(body, 0, body.Length);
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port)) {
			Console.WriteLine("usage: dotnet run --project stubs/TimeServer -- PORT");
			return 1;
		}
		TimeService.Serve(port, CancellationToken.None);
		return 0;
	}
}
