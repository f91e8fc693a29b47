/*
 * Runs the remote execution WCF service as a console process and restarts its host when it faults.
 * Main calls StartService, whose loop aborts any old host, waits two seconds and calls
 * StartServiceInternal to open a new host, print details and poll until ENTER or a fault. The
 * Faulted and UnknownMessageReceived handlers set the shared faulted flag, which ends the poll and
 * repeats the loop, while Opened clears it and resets restartAttempts. The process exits with 0
 * only when ENTER was read and no fault is pending, otherwise with -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using CalneVik.VelviVio.Service;
using CalneVik.TOSCACISharedLib.Extensions;
using CalneVik.TOSCACISharedLib.Logging;
using CalneVik.TOSCACISharedLib.Utils;

namespace CalneVik.VelviVio
{
    /// <summary>
    /// Class for starting the CI REMOTE EXECUTION SERVICE
    /// </summary>
    public class Program
    {
        
        private static List<Uri> endpoints;
        private static ServiceHost executionServiceInstance;
        private static bool faulted = false;
        private static int restartAttempts = 0;
        /// <summary>
        /// Started once when the type initializes and reads one console line; every restart shares
        /// this task, so a single ENTER stops the service even across host restarts.
        /// </summary>
        private static readonly Task<string> enterPressed = Task.Run(() => Console.ReadLine());

        /// <summary>
        /// Property to get the Service Instance
        /// </summary>
        public static ServiceHost ServiceInstance
        {
            get
            {
                // Returns a fresh, unsaved host on each read while the field is null;
                // StartServiceInternal stores it into the field, so setting the property to null
                // makes the next attempt build a new host instead of reusing an aborted one.
                return executionServiceInstance == null 
                    ? new ServiceHost(typeof(RemoteExecutionService)) 
                    : executionServiceInstance;
            }
            set => executionServiceInstance = value;
        }

        private static void Host_faulted(object sender, EventArgs e)
        {
            Logger.Error(MethodBase.GetCurrentMethod().DeclaringType, "Servicehost in faulted state! ");
            Logger.Info(MethodBase.GetCurrentMethod().DeclaringType, "Servicehost will be restarted...");
            faulted = true;
        }

        private static void Host_opened(object sender, EventArgs e)
        {
            Logger.Info(MethodBase.GetCurrentMethod().DeclaringType, "Servicehost opened.");
            // Resets the count on each successful open, so the limit of 10 in StartService counts
            // attempts since the last open; a host that opens and then faults starts again at
            // attempt 1.
            restartAttempts = 0;
            faulted = false;
        }

        private static void Host_unknownMessage(object sender, UnknownMessageReceivedEventArgs e)
        {
            Logger.Error(MethodBase.GetCurrentMethod().DeclaringType, "Unknown Message recieved! ");
            Logger.Info(MethodBase.GetCurrentMethod().DeclaringType, "Servicehost will be restarted...");
            faulted = true;
        }

        /// <summary>
        /// Sets the EventHandler for the host
        /// </summary>
        private static void InitEventHandler()
        {
            // Attached on every attempt because each attempt works on a new host object.
            executionServiceInstance.Opened += Host_opened;
            executionServiceInstance.Faulted += Host_faulted;
            executionServiceInstance.UnknownMessageReceived += Host_unknownMessage;
        }

        /// <summary>
        /// Entry point
        /// </summary>
        /// <param name="args">The arguments</param>
        private static void Main(string[] args)
        {
            StartService();
        }

        /// <summary>
        /// Shows service details in command line
        /// </summary>
        private static void ShowDetails()
        {
            Console.WriteLine($" Service state:\n---------------------------------------------------------");
            Logger.Info(MethodBase.GetCurrentMethod().DeclaringType, " Server is up and running...");
            Console.WriteLine();

            Console.WriteLine($" Endpoints:");
            Console.WriteLine("---------------------------------------------------------");
            executionServiceInstance.Description.Endpoints.ToList().ForEach(i => Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, i.Address.ToString()));
            Console.WriteLine();

            Console.WriteLine($" Service:");
            Console.WriteLine("---------------------------------------------------------");
            // Type.GetType with an unqualified name searches only this assembly and mscorlib; if
            // nothing is found, the ?. skips listing the operations.
            Type.GetType("CalneVik.VelviVio.Service.IRemoteExecutionService")?.GetMethods(BindingFlags.Public | BindingFlags.Instance).ToList().ForEach(i => Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, i.ToString()));
            Console.WriteLine();

            Console.WriteLine("Press ENTER to stop service...");
            Console.WriteLine();
            Console.WriteLine();
        }

        /// <summary>
        /// Shows a header in command line
        /// </summary>
        private static void ShowHeader()
        {
            Console.Write(@"*********************************************************
* Sellevia                                             *
* www.sellevia.example                                 *
* support@sellevia.example                             *
*********************************************************
* TelrenexCI-RemoteExecutionService " + AssemblyUtils.AssemblyVersion + @"                *
*********************************************************


");
        }

        /// <summary>
        /// Starts the RemoteExecutionService and waits for 'RETURN' to close the service.
        /// If service crashes or faults, restarts up to 10 times.
        /// </summary>
        private static void StartService()
        {
            do
            {
                // Null on the first pass, so the ?. skips it; later passes discard the host left
                // from the previous attempt.
                executionServiceInstance?.Abort();
                restartAttempts++;
                System.Threading.Thread.Sleep(2000);
                ServiceInstance = null;
                Logger.Error(MethodBase.GetCurrentMethod().DeclaringType,"Try to restart: "+ restartAttempts +". atempt.");
                StartServiceInternal();
            }
            while (restartAttempts < 10 && faulted);

            // ENTER completes the task and leaves faulted false, which is the normal shutdown; a
            // loop that stopped after the tenth faulted attempt, or after an error that set no
            // fault, falls through to -1.
            if (enterPressed.IsCompleted && !faulted)
            {
                Environment.Exit(0);
            }

            Logger.Error(MethodBase.GetCurrentMethod().DeclaringType, MethodBase.GetCurrentMethod()?.ToString() + " Recovery did not work. Closing Service.");
            Environment.Exit(-1);
        }

        private static void StartServiceInternal()
        {
            try
            {
                // Cleared before opening so that a flag left by the previous host does not end the
                // new wait loop at once.
                faulted = false;
                executionServiceInstance = ServiceInstance;
                InitEventHandler();
                executionServiceInstance.Open();
                ShowHeader();
                ShowDetails();
                // Polls every 500 ms, so a fault flag set by an event handler ends the wait within
                // half a second even if no ENTER arrives.
                while (!faulted && !enterPressed.Wait(500))
                {
                    // waits for ENTER, or for a fault or an unknown message that restarts the host
                }
                executionServiceInstance.Close();
            }
            catch(Exception e)
            {
                // Exceptions are only logged; whether the outer loop retries depends on whether a
                // handler set faulted.
                Logger.Error(MethodBase.GetCurrentMethod().DeclaringType, e.GetCompleteMessage());
            }
            finally
            {
                // Runs on every exit path and clears the field, so the next attempt builds a new
                // host.
                executionServiceInstance?.Abort();
                ServiceInstance = null;
            }
        }
    }
}
