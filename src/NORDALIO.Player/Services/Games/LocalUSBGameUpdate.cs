/*
 * Watches Windows Management Instrumentation events for USB hubs and volumes once Init is called.
 * New USB hubs are polled every two seconds and only logged to the console. A volume arrival
 * starts a GameInsertSearch on the new drive, and removals are received but ignored. Dispose
 * releases both watchers.
 */
using Quartz;
using System;
using System.Management;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.Games
{
    class LocalUSBGameUpdate : IDisposable
    {

        /// <summary>
        /// The values match the EventType codes of Win32_VolumeChangeEvent that the second query
        /// filters on.
        /// </summary>
        public enum EventType
        {
            Inserted = 2,
            Removed = 3
        }
        private ManagementEventWatcher watcher = null;
        private ManagementEventWatcher watcher2 = null;
        internal void Init()
        {
            // WITHIN 2 makes WMI poll for new hub instances every two seconds.
            var query = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");

            watcher = new ManagementEventWatcher(query);
            watcher.EventArrived += new EventArrivedEventHandler(USBEventArrived);
            watcher.Start();

            var query2 = new WqlEventQuery(
    "SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2 or EventType = 3");
            watcher2 = new ManagementEventWatcher(query2);

            //Set up the delegate that gets invoked when a volume change event fires
            watcher2.EventArrived +=
                new EventArrivedEventHandler(USBEventArrived2);
            //Start listening for events
            watcher2.Start();
        }

        private void USBEventArrived2(object sender, EventArrivedEventArgs e)
        {
            // The drive name is passed unchanged to GameInsertSearch.
            var drivename = e.NewEvent.Properties["DriveName"].Value.ToString();
            var val = Convert.ToInt16(e.NewEvent.Properties["EventType"].Value);
            // Only arrivals start a search; a removal, code 3, does nothing.
            if(val == (int)EventType.Inserted)
            {
               new GameInsertSearch(drivename).Start();
            }
        }

        private void USBEventArrived(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            var deviceId = (string)instance["DeviceID"];
            var name = (string)instance["Name"];
            // The query subscribes only to creation events, so this always logs "Plugged In".
            var eventType = e.NewEvent.ClassPath.ClassName;
            Console.WriteLine($"USB Device {(eventType == "__InstanceCreationEvent" ? "Plugged In" : "Removed")}: {name} ({deviceId})");
        }

        public void Dispose()
        {
            watcher?.Dispose();
            watcher2?.Dispose();
        }

        /// <summary>
        /// Runs on garbage collection and stops whichever watchers were created.
        /// </summary>
        ~LocalUSBGameUpdate()
        {
            watcher?.Stop();
            watcher2?.Stop();
        }
    }
}
