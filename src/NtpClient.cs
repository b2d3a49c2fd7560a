using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Asks a time server (SNTP over UDP) for the time, off the main thread. running is 1 while a sync
/// is under way, 0 after an answer (with now the server's time) and 2 after a failure.
/// </summary>
public class NtpClient : Singleton<NtpClient> {
    public string host = "localhost";
    public int port = 123;
    public int timeout = 3000;
    public volatile int running = 2;
    public DateTime now;

    void Start() {
        StartSyncTime();
    }

    public void StartSyncTime() {
        if (running == 1) {
            return;
        }
        running = 1;
        new Thread(SyncTime) { IsBackground = true }.Start();
    }

    private void SyncTime() {
        try {
            using (UdpClient udp = new UdpClient(host, port)) {
                udp.Client.ReceiveTimeout = timeout;
                // LI 0, version 3, mode 3 (client); the rest of the 48 bytes stays 0.
                byte[] request = new byte[48];
                request[0] = 0x1B;
                udp.Send(request, request.Length);
                IPEndPoint from = null;
                byte[] answer = udp.Receive(ref from);
                // The transmit timestamp: seconds since 1900 and a 32-bit fraction, big-endian.
                double seconds = BinaryPrimitives.ReadUInt32BigEndian(answer.AsSpan(40)) + BinaryPrimitives.ReadUInt32BigEndian(answer.AsSpan(44)) / 4294967296.0;
                now = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
                running = 0;
            }
        } catch (Exception e) {
            Debug.Log("NtpClient sync failed: " + e.Message);
            running = 2;
        }
    }
}
