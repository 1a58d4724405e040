/*
 * Tracks battery state by registering a receiver for the battery-changed broadcast. The intent
 * returned by RegisterReceiver is handled at once, so the state is set before any later broadcast
 * arrives. Each later broadcast takes the same HandleIntent path into SetBatteryState.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using Selbevio.Data;
using Selbevio.Player;

namespace Selbevio
{
    class AndroidPower : PowerImplementationBase
    {
        readonly PowerReceiver receiver;

        public AndroidPower (Context context)
        {
            receiver = new PowerReceiver (this);

            var filter = new IntentFilter ("android.intent.action.BATTERY_CHANGED");
            var intent = context.RegisterReceiver (receiver, filter);
            HandleIntent (intent);
        }

        void HandleIntent (Intent intent)
        {
            // Missing extras read as -1; the Charging and Full statuses count as plugged in.
            var status = (BatteryStatus) intent.GetIntExtra ("status", -1);
            var pluggedIn = status == BatteryStatus.Charging || status == BatteryStatus.Full;
            var level = intent.GetIntExtra ("level", -1);
            var scale = intent.GetIntExtra ("scale", -1);

            // Level and scale are passed through unscaled, so a missing extra reaches
            // SetBatteryState as -1.
            SetBatteryState (pluggedIn, level, scale);
        }

        class PowerReceiver : BroadcastReceiver
        {
            AndroidPower power;

            /// <summary>
            /// An instance built through this runtime constructor has no power reference, and
            /// OnReceive then ignores its broadcasts.
            /// </summary>
            public PowerReceiver (IntPtr handle, JniHandleOwnership transfer)
                : base (handle, transfer)
            {
            }

            public PowerReceiver (AndroidPower power)
            {
                this.power = power;
            }

            public override void OnReceive (Context context, Intent intent)
            {
                if (power == null)
                    return;

                power.HandleIntent (intent);
            }
        }
    }
}
