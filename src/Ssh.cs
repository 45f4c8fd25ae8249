/*
 * Wraps an SCP client that connects to a literal IP address with a username and password and a
 * 5-second timeout, then uploads single files and turns the client's upload events into percentage
 * progress callbacks. Connect must succeed before TransferFile. TransferFile returns false without
 * uploading when the source is missing, the destination is blank, or no connected client exists.
 * The callback given to TransferFile is stored in a field that uploadEvent reads. Wait and
 * ExecuteWait sleep on another thread while pumping a nested WPF dispatcher frame, so the UI keeps
 * updating during pauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Windows.Threading;

using Renci.SshNet;

namespace IxdeLio
{
    public class Ssh
    {
        /// <summary>
        /// Connection timeout in seconds, applied in Connect.
        /// </summary>
        private const int SSH_TIMEOUT_S = 5;
        private IPAddress m_addr;
        private ScpClient m_quamerelClient;        
        /// <summary>
        /// Set by TransferFile and read by uploadEvent. It holds the callback for the most recent
        /// upload.
        /// </summary>
        private Action<int, string> m_notifyProgressEvent;


        public bool Connect(string Address)
        {
            bool connected = false;

            try
            {
                // Parse throws on a host name or malformed text. The outer catch logs it, and
                // Connect returns false.
                m_addr = IPAddress.Parse(Address);
                List<AuthenticationMethod> authMethods = new List<AuthenticationMethod>();

                // Username and Password authentication
                authMethods.Add(new PasswordAuthenticationMethod("user", "PASSWORD_PLACEHOLDER"));

                ConnectionInfo connectInfo = new ConnectionInfo(m_addr.ToString(), "user", authMethods.ToArray());
                connectInfo.Timeout = new TimeSpan(0,0,SSH_TIMEOUT_S);
                m_quamerelClient = new ScpClient(connectInfo);

                if(m_quamerelClient != null)
                {
                    // The handler is attached to each newly created client before it connects.
                    m_quamerelClient.Uploading += uploadEvent;

                    /* Required to allow the progress bar to show */
                    Wait(30); /* Wait 30ms for it to update */

                    try
                    {
                        // A failed connect is logged and not rethrown. The result comes from
                        // IsConnected below.
                        m_quamerelClient.Connect();
                    }
                    catch(Exception e)
                    {
                        Console.WriteLine("Unable to connect -- {0}", e.Message);

                    }

                    connected = m_quamerelClient.IsConnected;
                }

            }
            catch (Exception e1)
            {
                Console.WriteLine("The address is not valid -- {0}", e1.Message);
            }

            return connected;
        }

        public void Disconnect()
        {
            if (m_quamerelClient != null)
            {
                if (m_quamerelClient.IsConnected == true)
                {
                    m_quamerelClient.Disconnect();
                }

                // Setting the field to null makes TransferFile return false until Connect is
                // called again.
                m_quamerelClient.Dispose();
                m_quamerelClient = null;
            }
        }


        public bool TransferFile(string filename, string destination, Action<int, string> notifyProgress)
        {
            bool success = false;

            if (File.Exists(filename))
            {
                if (!string.IsNullOrWhiteSpace(destination))
                {
                    if(m_quamerelClient != null)
                    {
                        if(m_quamerelClient.IsConnected)
                        {
                            m_notifyProgressEvent = notifyProgress;
                            FileInfo fi = new FileInfo(filename);
                            // Upload blocks until the transfer ends and raises Uploading events
                            // that run uploadEvent. Success is set only if Upload returns without
                            // throwing.
                            m_quamerelClient.Upload(fi, destination); 
                            success = true;
                        }
                    }
                }
            }

            return success;
        }


        private void uploadEvent(object sender, Renci.SshNet.Common.ScpUploadEventArgs args)
        {
            if (args != null)
            {
                long progress = 0;
                if (args.Size > 0)
                {
                    // Multiplying before dividing keeps integer precision. For example, 512 of
                    // 2048 bytes gives 51200 / 2048 = 25.
                    progress = (100 * args.Uploaded) / args.Size;
                }
                else
                {
                    // A zero-size file is reported as complete, which also avoids dividing by
                    // zero.
                    progress = 100;
                }
                if (m_notifyProgressEvent != null)
                {
                    m_notifyProgressEvent((int)progress, args.Uploaded + " bytes");
                    Wait(5); /* Short delay to allow the progress bar to update */
                }
            }
        }

        public static void Wait(int interval)
        {
            ExecuteWait(() =>
            {
                System.Threading.Thread.Sleep(interval);
            });
        }

        public static void ExecuteWait(Action action)
        {
            DispatcherFrame waitFrame = new DispatcherFrame();

            // BeginInvoke runs the action on a thread-pool thread. Its completion callback clears
            // Continue, which ends the frame below.
            var asyncResult = action.BeginInvoke((IAsyncResult dummy) => { waitFrame.Continue = false; }, null);
            
            // PushFrame pumps dispatcher messages until Continue becomes false, so the calling
            // thread keeps handling UI work while the action runs.
            Dispatcher.PushFrame(waitFrame);

            // EndInvoke collects the action's result and rethrows any exception it raised.
            action.EndInvoke(asyncResult);
        }

    }
}
