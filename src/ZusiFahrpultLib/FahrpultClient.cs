namespace ZusiFahrpultLib
{
	using log4net;
	using Sovoma;
	using Sovoma.Network;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using System.Threading.Tasks;
	using ZusiFahrpultLib.ZusiRemote;

/// <summary>
/// Client for the simulator's TCP interface. One Run loop owns the socket; the Send methods may be
/// called from other threads and share it through Transmit.
/// </summary>
public class FahrpultClient : Disposable
{
	#region Declarations ==================================================

	/// <summary>
	/// Size of one Receive step. Larger packets arrive over several steps and the parser
	/// reassembles them.
	/// </summary>
	private const int    cMaxBytesPerStep               = 1500;
	public  const int    ZusiDefaultPort                = 1436;

	private        bool               _autodetect;
	private        BeaconReceiver     _beacon                   = new();
	private static readonly ILog      _log                      = LogManager.GetLogger(typeof(FahrpultClient));
	private        bool               _needOperating;
	private        IPEndPoint         _remoteEp;
	private        IPEndPoint         _zusiEp;
	private        readonly object    _lockTransmit             = new object();
	private        readonly List<ZFtdID>  _neededFtds               = new List<ZFtdID>();
	private        readonly List<ZProgID>  _neededProgs              = new List<ZProgID>();
	private        readonly ParsingMode   _parsingMode;
	private        readonly string        _clientName;
	private        readonly string        _clientVersion;
	/// <summary>
	/// Setting this ends both the receive loop and the reconnect loop. Dispose sets it, and so does
	/// a rejected hello or a failed connection.
	/// </summary>
	private        bool                   _cancellationRequested    = false;
	/// <summary>
	/// Set when Run returns, so Dispose can wait for the receive thread to leave the socket before
	/// disposing the events.
	/// </summary>
	private        ManualResetEvent       _mreTaskFinished          = new ManualResetEvent(false);
	/// <summary>
	/// Holds the pause between reconnect attempts; Dispose sets it to cut that pause short.
	/// </summary>
	private        ManualResetEvent       _mreWaitLoop              = new ManualResetEvent(false);
	private        Socket                 _socket;

	#endregion


	#region Events =========================================================

	public event ClientConnectedEventHandler      ClientConnected;
	public event DataReceivedEventHandler         DataReceived;
	public event EventHandler                     Disconnected;
	public event DumpEventHandler                 Dump;
	public event FtdDataReceivedEventHandler      FtdDataReceived;
	public event OperationReceivedEventHandler    OperationReceived;
	public event ProgDataReceivedEventHandler     ProgDataReceived;

	#endregion

	#region Properties =====================================================

	public bool IsReady { get; set; }
	public bool LogSocketExceptions { get; set; }
	/// <summary>
	/// Pause in milliseconds before reconnecting after a socket error. With 0 there is no reconnect
	/// and a socket error ends Run.
	/// </summary>
	public int WaitLoopTime { get; set; }

	public bool Autodetect
	{
		get => _autodetect;
		set => _autodetect = value;
	}
	#endregion


	#region Ctor ===========================================================

	[Obsolete("Please use the ctor providing parsing mode, instead.")]
	public FahrpultClient(string clientName, string clientVersion) : this(ParsingMode.Internal, clientName, clientVersion) { }

	/// <summary>
	/// create an instance of <see cref="FahrpultClient"/>
	/// </summary>
	/// <param name="parsingMode">defines if the parsing of de data is done internaly or externaly</param>
	/// <param name="clientName">the name of the client</param>
	/// <param name="clientVersion">the version of the client</param>
	public FahrpultClient(ParsingMode parsingMode, string clientName, string clientVersion)
	{
		if (string.IsNullOrEmpty(clientName))
			throw new ArgumentNullException(nameof(clientName));
		if (string.IsNullOrEmpty(clientVersion))
			throw new ArgumentNullException(nameof(clientVersion));

		_parsingMode = parsingMode;
		_clientName = clientName;
		_clientVersion = clientVersion;
		_beacon.BeaconSignalReceived += Beacon_BeaconSignalReceived;
	}

	#endregion


	#region Methods ========================================================

	/// <summary>
	/// close the connection and free the ressources
	/// </summary>
	public void Close()
	{
		Dispose();
	}


	/// <summary>
	/// opens the connection to the default host (<c>localhost</c>), blocks until the connection was closed
	/// </summary>
	public void Open()
	{
		Connect(null, ZusiDefaultPort);
		Run();
	}


	/// <summary>
	/// opens the connection to the specified host, blocks until the connection was closed 
	/// </summary>
	/// <param name="hostname">the host name or IP address</param>
	public void Open(string hostname)
	{
		Connect(hostname, ZusiDefaultPort);
		Run();
	}


	/// <summary>
	/// opens the connection to the specified host, blocks until the connection was closed 
	/// </summary>
	/// <param name="hostname">the host name or IP address</param>
	/// <param name="port">the port number</param>
	public void Open(string hostname, int port)
	{
		Connect(hostname, port);
		Run();
	}


	/// <summary>
	/// opens the connection to the default host (<c>localhost</c>), asynchronous and returns immediately
	/// </summary>
	public async void OpenAsync()
	{
		try
		{
			this.Connect(null, ZusiDefaultPort);
			await Task.Run(() => Run());
		}
		catch (TaskCanceledException ex)
		{
			Debug.WriteLine(ex.Message);
			_mreTaskFinished.Set();
		}
	}


	/// <summary>
	/// opens the connection to the specified host, asynchronous and returns immediately
	/// </summary>
	/// <param name="hostname">the host name or IP address</param>
	public void OpenAsync(string hostname)
	{
		Connect(hostname, ZusiDefaultPort);
		Task.Run(() => Run());
	}


	/// <summary>
	/// opens the connection to the specified host, asynchronous and returns immediately
	/// </summary>
	/// <param name="hostname">the host name or IP address</param>
	/// <param name="port">the port number</param>
	public void OpenAsync(string hostname, int port)
	{
		Connect(hostname, port);
		Task.Run(() => Run());
	}


	public void SendCombiSwitchCommand(CombiSwitchCommand cmd)
		=> TransmitCommand(_socket, ZCommands.Input, cmd);


	public void SendControlCommand(ControlCommand cmd, params object[] attributes)
	{
		var children = new List<IZusiRemoteControlItem>();
		switch (cmd)
		{
			case ControlCommand.Pause:
			case ControlCommand.TimeLapse:
			case ControlCommand.TimeJump:
				// Expects attributes[0] to be a ControlCommandValue. Missing or mistyped
				// attributes throw here, before anything is sent.
				children.Add(new ZusiRemoteControlAttribute<Int16>(1, (Int16)(ControlCommandValue)attributes[0]));
				break;
			case ControlCommand.Restart:
			case ControlCommand.SelectTrain:
				children.Add(new ZusiRemoteControlAttributeString(1, (string)attributes[0]));
				break;
			case ControlCommand.StartTrain:
				children.Add(new ZusiRemoteControlAttributeString(1, (string)attributes[0]));
				children.Add(new ZusiRemoteControlAttributeString(2, (string)attributes[1]));
				break;
			case ControlCommand.Quit:
			case ControlCommand.RestartTimeTable:
			case ControlCommand.ResetCabView:
				break;
			default:
				string msg = string.Format("FahrpultClient.SendControlCommand: unknown command {0}", cmd);
				_log.Error(msg);
				throw new ArgumentException(msg, nameof(cmd));
		}

		ZusiRemoteControlNode n = new ZusiRemoteControlNode((int)cmd);
		children.ForEach(a => n.AddChild(a));

		TransmitCommand(_socket, ZCommands.Control, n);
	}


	public void SendInputFileContent(string filename, int attributeId)
	{
		if (!File.Exists(filename))
		{
			_log.Warn($"Cannot send file '{filename}', due to it does not exists");
			return;
		}

		try
		{
			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// Reads the whole file into memory as one blob, so the file size limits what can
				// be sent.
				byte[] data = new byte[fs.Length];
				// A single Read call; the byte count it returns is not checked.
				fs.Read(data, 0, data.Length);

				ZusiRemoteControlNode n = new ZusiRemoteControlNode((int)ZCommands.Input);
				n.AddChild(new ZusiRemoteControlAttributeBlob(attributeId, data));

				Transmit(_socket, n);
				_log.Debug($"Content of file '{filename}' successfully transmitted");
			}
		}
		catch (Exception e)
		{
			_log.Error(e.ToString());
		}
	}


	public void SendKeyboardCommand(KeyboardCommand cmd)
		=> TransmitCommand(_socket, ZCommands.Input, cmd);


	public void SendSifa(int attr, int param)
	{
		var a = new ZusiRemoteControlNode(4);
		// The value is truncated to a byte, so param must lie in 0..255.
		a.AddChild(new ZusiRemoteControlAttribute<byte>(attr, (byte)param));
		TransmitCommand(_socket, ZCommands.Input, a);
	}


	public void SendTrainControl(int attr, int param)
	{
		// The attribute node and its wrapper both use ID 2: the attribute sits two levels deep
		// under Input.
		var a = new ZusiRemoteControlNode(2);
		a.AddChild(new ZusiRemoteControlAttribute<byte>(attr, (byte)param));

		var cmd = new ZusiRemoteControlNode(2);
		cmd.AddChild(a);

		TransmitCommand(_socket, ZCommands.Input, cmd);
	}


	public void SendTrainRadioStatus(TrainRadioStatus status)
	{
		var a = new ZusiRemoteControlNode(3);
		a.AddChild(new ZusiRemoteControlAttribute<byte>(1, (byte)status));
		TransmitCommand(_socket, ZCommands.Input, a);
	}


	/// <summary>
	/// defines the needed <see cref="FtdData"/> from <see cref="Zusi"/>
	/// </summary>
	/// <param name="ids">the <see cref="ZFtdID"/>s of the needed <see cref="FtdData"/></param>
	public void SetNeededData(IEnumerable<ZFtdID> ids)
	{
		_neededFtds.Clear();
		// Passing null or an empty list clears the request, and no FTD node is sent on hello.
		if (ids != null && ids.Any())
			_neededFtds.AddRange(ids);
	}


	/// <summary>
	/// defines whether <see cref="Operation"/> data needed or not
	/// </summary>
	/// <param name="needed"></param>
	public void SetNeededData(bool needed) => _needOperating = needed;


	/// <summary>
	/// defines the needed <see cref="ProgData"/> from <see cref="Zusi"/>
	/// </summary>
	/// <param name="ids">the <see cref="ZProgID"/>s of the needed <see cref="ProgData"/></param>
	public void SetNeededData(IEnumerable<ZProgID> ids)
	{
		_neededProgs.Clear();
		if (ids != null && ids.Any())
			_neededProgs.AddRange(ids);
	}


	/// <summary>
	/// defines the needed <see cref="FtdData"/> and <see cref="ProgData"/> from <see cref="Zusi"/>
	/// </summary>
	/// <param name="ftdIds">ids of the needed <see cref="FtdData"/></param>
	/// <param name="progIds">ids of the needed <see cref="ProgData"/></param>
	/// <param name="operatingNeeded">define whether <see cref="Operation"/> data needed or not</param>
	public void SetNeededData(IEnumerable<ZFtdID> ftdIds, IEnumerable<ZProgID> progIds, bool operatingNeeded)
	{
		SetNeededData(ftdIds);
		SetNeededData(progIds);
		SetNeededData(operatingNeeded);
	}
	#endregion

	#region IDisposable ====================================================

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			try
			{
				// Set first so that Run sees cancellation as soon as the closed socket makes
				// Receive return or throw.
				_cancellationRequested = true;
				Dispose(ref _beacon);
				_mreWaitLoop?.Set();  // cancel wait if waiting for a reconnect
				// Recorded before the socket is closed, because CloseSocketSafe sets _socket to
				// null.
				bool isRunning = _socket != null;
				if (_socket != null)
				{
					CloseSocketSafe(ref _socket);  // cancel Receive by closing the socket
				}

				if (isRunning)
					_mreTaskFinished.WaitOne(1100);  // wait for regular return from Receive without exception
				_mreTaskFinished?.Dispose();
				_mreWaitLoop?.Dispose();
			}
			catch (Exception ex)
			{
				_log.Error(ex.ToString());
			}
		}
	}
	#endregion


	private void Beacon_BeaconSignalReceived(object sender, BeaconSignalReceivedEventArgs e)
	{
		// Accepts only a beacon of the form "ZusiSim/<port>"; anything else leaves e.IsValid
		// unset.
		var s = e.SignalData.Split('/');
		if (s.Length == 2 && s[0] == "ZusiSim" && int.TryParse(s[1], out int port))
		{
			_log.Debug("beacon signal detected");
			e.RemoteEndPoint = new IPEndPoint(e.Source, port);
			e.IsValid = true;
		}
	}


	/// <summary>
	/// The ClientConnected and Disconnected handlers run on the thread pool, so they can run out of
	/// order with the parse-thread events DataReceived, FtdDataReceived, OperationReceived and
	/// ProgDataReceived.
	/// </summary>
	private async void OnClientConnected(AckHello ackHello, AckNeededData ackNeededData)
	{
		await Task.Run(() =>
		{
			ClientConnected?.Invoke(this, new ClientConnectedEventArgs(ackHello, ackNeededData));
		});
	}


	/// <summary>
	/// Raised on the receive thread, so an external parser gets the packets one at a time and in
	/// the order they came.
	/// </summary>
	private void OnDataReceived(byte[] data)
	{
		DataReceived?.Invoke(this, new DataReceivedEventArgs(data));
	}


	private async void OnDisconnected()
	{
		await Task.Run(() =>
		{
			Disconnected?.Invoke(this, EventArgs.Empty);
		});
	}


	/// <summary>
	/// Raised synchronously on the receive thread with the shared buffer, which the next Receive
	/// overwrites; handlers must copy the data if they keep it.
	/// </summary>
	private void OnDump(byte[] data, int length)
	{
		Dump?.Invoke(this, new DumpEventArgs(data, length));
	}


	private void OnFtdDataReceived(FtdData data)
	{
		FtdDataReceived?.Invoke(this, new FtdDataReceivedEventArgs(data));
	}


	private void OnOperationReceived(Operation data)
	{
		OperationReceived?.Invoke(this, new OperationReceivedEventArgs(data));
	}


	private void OnProgDataReceived(ProgData data)
	{
		ProgDataReceived?.Invoke(this, new ProgDataReceivedEventArgs(data));
	}


	/// <summary>
	/// closes the socket and does not throw any exceptions
	/// </summary>
	private static void CloseSocketSafe(ref Socket sock)
	{
		try
		{
			sock?.Close();
		}
		catch
		{
			// don't care
		}
		finally
		{
			sock = null;
		}
	}


	private Socket GetSocket()
	{
		CloseSocketSafe(ref _socket);
		_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		return _socket;
	}


	private void Connect(string host, int port)
	{
		// A null or empty host means localhost. Only the first IPv4 address is used, because the
		// socket is InterNetwork.
		var hostAddrs = Dns.GetHostAddresses(string.IsNullOrEmpty(host) ? "localhost" : host);
		var addrs = hostAddrs.Where(a => a.AddressFamily == AddressFamily.InterNetwork);
		if (addrs.Any())
			_zusiEp = new IPEndPoint(addrs.ElementAt(0), port);
		else
			throw new ArgumentException("Could not resolve host name: " + host);
	}


	/// <summary>
	/// Fire-and-forget. _remoteEp is filled in later, so the first loop passes may still connect to
	/// _zusiEp or find no endpoint.
	/// </summary>
	private async void TryDetectBeaconAsync()
	{
		if (_beacon != null && !_beacon.IsListening)
		{
			_log.Debug("detecting beacon");
			bool ok = await _beacon.ReceiveAsync();
			if (ok)
			{
				_remoteEp = _beacon.RemoteEndPoint;
				_log.Debug($"remote endpoint: {_remoteEp}");
			}
		}
	}


	private void Run()
	{
		byte[] buffer = new byte[cMaxBytesPerStep];
		AckHello hello = null;

		while (!_cancellationRequested)
		{
			// Reset on each (re)connect. Until AckNeededData arrives, every packet is parsed
			// internally, whatever _parsingMode is, so the handshake can complete.
			bool needed = false;
			// Set when the receive loop has raised Disconnected, so it is raised once per connection.
			bool connectionLost = false;
			if (_autodetect && _remoteEp == null)
				TryDetectBeaconAsync();
			try
			{
				// An endpoint found by the beacon takes precedence over the one given to Connect.
				IPEndPoint iep = _remoteEp ?? _zusiEp;
				if (iep != null)
				{
					//  TCP Stream-Socket wird erstellt (eventuell den bestehenden neu einrichten)
					using (Socket sock = GetSocket())
					{
						sock.Connect(iep);
						// Client Hallo senden:
						Transmit(sock, new ZusiRemoteHello(_clientName, _clientVersion));

						// Haupt-Schleife: Empfang der Daten von der Zusi.
						using (ZusiRemoteParser parser = new ZusiRemoteParser())
						{
							while (!_cancellationRequested)
							{
								try
								{
									//synchroner Socket-Empfang; blockiert bis Daten angekommen sind.
									//Bei Abbruch der Netzwerkverbindung (z.B. durch schließen der Zusi-GUI) wird die Exception SocketError.ConnectionReset (WSAECONNRESET) ausgelöst.
									int bytesRead = sock.Receive(buffer, 0, buffer.Length, SocketFlags.None);

									if (_cancellationRequested)
										break;

									#region Connection Lost ================================

									// Zero bytes means the peer closed the connection in an
									// orderly way; the loop then tries to reconnect, if
									// WaitLoopTime allows it.
									if (bytesRead <= 0)
									{
										OnDisconnected();
										connectionLost = true;
										_cancellationRequested |= WaitLoopTime == 0;
										break;
									}

									#endregion


									OnDump(buffer, bytesRead);

									#region parse data from Zusi ===========================

									parser.Append(buffer, 0, bytesRead);

									parser.BeginParse();
									bool parsed = false;
									int nbytesParsed;

									while ((nbytesParsed = parser.TryParse()) > 0)
									{ 
										//We return from Receive on socket close on this thread so _cancellationRequested was set (even before
										//thread suspend), but our thread may continues parsing before it finds out that socket is closed.
										//So end parsing if we discovered _cancellationRequested.
										if (_cancellationRequested)
										{
											parsed = false;
											break;
										}

										if (needed)
										{
											if (_parsingMode.HasFlag(ParsingMode.External))
											{
												// Send raw data to external parser
												OnDataReceived(parser.GetRawData(nbytesParsed));
											}
										}
										// Once the handshake is done and only External parsing is
										// set, packets are skipped rather than parsed, so no typed
										// events are raised.
										if (!needed || _parsingMode.HasFlag(ParsingMode.Internal))
										{
											var n = parser.Parse();
											var nId = n[0]?.UniqueID;

											if (nId != null)
											{
												// handle client connection
												if (nId == ZusiRemoteID.AckHello)
												{
													hello = new AckHello(n);

													if (hello.Accepted)
													{
														// ClientHello verarbeitet: jetzt nach den gewünschten Datenpaketen fragen
														var neededVals = new ZusiRemoteControlNode(3);

														ZusiRemoteControlNode vals;
														if (_neededFtds.Count > 0)
														{
															vals = new ZusiRemoteControlNode(10);
															foreach (var v in _neededFtds)
																vals.AddChild(new ZusiRemoteControlAttribute<ushort>(1, (ushort)v));

															neededVals.AddChild(vals);
														}

														if (_needOperating)
															neededVals.AddChild(new ZusiRemoteControlNode(11));

														if (_neededProgs.Count > 0)
														{
															vals = new ZusiRemoteControlNode(12);
															foreach (var v in _neededProgs)
																vals.AddChild(new ZusiRemoteControlAttribute<ushort>(1, (ushort)v));

															neededVals.AddChild(vals);
														}

														Transmit(sock, neededVals);
													}
													else
													{
														// ClientHello NOT acknowledged
														OnClientConnected(hello, null);
														// A rejected hello stops the client completely; it
														// does not retry.
														_cancellationRequested = true;
													}
												}
												else if (nId == ZusiRemoteID.AckNeededData)
												{
													needed = true;
													OnClientConnected(hello, new AckNeededData(n));
												}
												else if (nId == ZusiRemoteID.FtdData)
												{
													if (n[0].HasChildren)
														OnFtdDataReceived(new FtdData(n));
												}
												else if (nId == ZusiRemoteID.Operation)
												{
													OnOperationReceived(new Operation(n));
												}
												else if (nId == ZusiRemoteID.ProgData)
												{
													OnProgDataReceived(new ProgData(n));
												}
											}
										}
										else
										{
											// skip the data of this packet
											parser.Skip(nbytesParsed);
										}
										parsed = true;

									} // while tryParse...

									// parsed tells the parser whether anything was consumed in
									// this step, so a partial packet left in the buffer is kept
									// for the next Receive.
									parser.EndParse(parsed);

									#endregion

								}
								catch (SocketException ex)
								{
									if (this.LogSocketExceptions)
									{
										_log.Warn(ex.ToString());
									}
									OnDisconnected();
									connectionLost = true;
									// Reconnects after WaitLoopTime; with 0 Run ends.
									_cancellationRequested |= WaitLoopTime == 0;
									break;
								}
								catch (Exception ex)
								{
									_log.Error(ex.ToString());
									OnDisconnected();
									connectionLost = true;
									_cancellationRequested = true;
								}
							}
						}
					}
				}
				else
				{
					_log.Debug("no remote endpoint available");
				}
			}
			catch (SocketException ex1)
			{
				if (LogSocketExceptions)
				{

					_log.Error(ex1.ToString());
				}
				// A failed connect is retried only when WaitLoopTime is non-zero, and not once Dispose
				// has closed the socket to cut the connect short.
				_cancellationRequested |= WaitLoopTime == 0;
			}
			catch (Exception ex)
			{
				_log.Error(ex.ToString());

				_cancellationRequested = true;
			}

			if (_cancellationRequested || WaitLoopTime == 0)
			{
				// On a reconnect pause no event is raised here, nor when the receive loop has
				// already raised it.
				if (!connectionLost)
					OnDisconnected();
			}
			else
			{
				try
				{
					_mreWaitLoop.Reset();
					_mreWaitLoop.WaitOne(WaitLoopTime);
				}
				catch (Exception ex)
				{
					_log.Error(ex.ToString());
					_cancellationRequested = true;
				}
			}
		}
		try
		{
			_mreTaskFinished.Set();
		}
		catch (Exception ex)
		{
			_log.Error(ex.ToString());
		}
	}


	/// <summary>
	/// serializes Zusi-Node-Data and transmits this data over a given socket
	/// </summary>
	/// <param name="socket">the socket</param>
	/// <param name="data">the data</param>
	private void Transmit(Socket socket, ZusiRemoteControlNode data)
	{
		lock (this._lockTransmit)
		{
			// Hello (ID 1) goes under root 1 and every other command under root 2, as the protocol
			// requires.
			var root = new ZusiRemoteControlNode(data.ID == 1 ? 1 : 2);
			root.AddChild(data);

			using (var ms = new MemoryStream())
			{
				using (var bw = new BinaryWriter(ms))
				{
					root.Write(bw);

					try
					{
						// GetBuffer returns the whole backing array, which can be larger than the
						// data, so the byte count is taken from Position. Send errors are logged,
						// not thrown.
						socket?.Send(ms.GetBuffer(), (int)ms.Position, SocketFlags.None);
					}
					catch (Exception ex)
					{
						_log.Error(ex.ToString());
					}
				}
			}
		}
	}


	private void TransmitCommand(Socket socket, ZCommands cmd, params ZusiRemoteControlNode[] args)
	{
		var n = new ZusiRemoteControlNode((int)cmd);
		foreach (var a in args)
		{
			// Null arguments are dropped, so a command can be sent without children.
			if (a != null)
				n.AddChild(a);
		}

		Transmit(socket, n);
	}
}
}
