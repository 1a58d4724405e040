/*
 * Binder plumbing for an interface with three calls: playback token, subscription type and
 * username. The abstract stub runs in the service, where OnTransact checks the interface token,
 * reads arguments from the request parcel, calls the abstract method and writes the result.
 * Clients call AsInterface on the IBinder they receive. In the same process it returns the service
 * object itself; otherwise it returns a Proxy that writes the same parcels and sends them with
 * Transact. The request and reply layouts in OnTransact and Proxy must match field for field.
 */
using System;

using Android.OS;

namespace com.selbevio.android.api.services
{
    public abstract class ISelbevioServiceStub : Binder, ISelbevioService
    {
        private const string DESCRIPTOR = "com.selbevio.android.api.services.ISelbevioService";
        
        /// <summary>
        /// Transaction codes are offsets from FirstCallTransaction. Both sides must use the same
        /// number for each method, so renumbering breaks clients built against the old codes.
        /// </summary>
        const int TRANSACTION_GetPlaybackToken = (BinderConsts.FirstCallTransaction + 0);
        const int TRANSACTION_GetUserSubscriptionType = (BinderConsts.FirstCallTransaction + 1);
        const int TRANSACTION_GetUsername = (BinderConsts.FirstCallTransaction + 2);

        public ISelbevioServiceStub ()
        {
            // Registers this object under DESCRIPTOR so that QueryLocalInterface returns it to
            // callers in the same process.
            AttachInterface (this, DESCRIPTOR);
        }

        public static ISelbevioService AsInterface (IBinder obj)
        {
            if (obj == null) {
                return null;
            }

            // A non-null local interface means the binder lives in this process, so calls go
            // straight to it without parceling.
            var queryLocalInterface = obj.QueryLocalInterface (DESCRIPTOR);
            if (queryLocalInterface != null && queryLocalInterface is ISelbevioService) {
                return queryLocalInterface as ISelbevioService;
            }

            return new Proxy (obj);
        }

        public IBinder AsBinder ()
        {
            return this;
        }

        protected override bool OnTransact (int code, Parcel data, Parcel reply, int flags)
        {
            switch (code) {
            // Answers the standard descriptor query, so callers can check which interface the
            // binder implements.
            case BinderConsts.InterfaceTransaction:
                reply.WriteString (DESCRIPTOR);
                return true;

            case TRANSACTION_GetPlaybackToken:
                // Fails the call unless the parcel begins with the token that Proxy writes through
                // WriteInterfaceToken.
                data.EnforceInterface (DESCRIPTOR);
                var appKey = data.ReadString ();
                var appSecret = data.ReadString ();
                var token = GetPlaybackToken (appKey, appSecret);
                // WriteNoException comes first because the proxy calls ReadException before it
                // reads the result.
                reply.WriteNoException ();
                reply.WriteString (token);
                return true;

            case TRANSACTION_GetUserSubscriptionType:
                data.EnforceInterface (DESCRIPTOR);
                var subscriptionType = GetUserSubscriptionType ();
                reply.WriteNoException ();
                reply.WriteInt (subscriptionType);
                return true;

            case TRANSACTION_GetUsername:
                data.EnforceInterface (DESCRIPTOR);
                var username = GetUsername ();
                reply.WriteNoException ();
                reply.WriteString (username);
                return true;

            default:
                // Unknown codes go to Binder's default handling.
                return base.OnTransact (code, data, reply, flags);
            }
        }

        private class Proxy : Java.Lang.Object, ISelbevioService
        {
            private IBinder mRemote;

            public Proxy (IBinder remote)
            {
                mRemote = remote;
            }

            public IBinder AsBinder ()
            {
                return mRemote;
            }

            public String InterfaceDescriptor {
                get { return DESCRIPTOR; }
            }

            public String GetPlaybackToken (String appKey, String appSecret)
            {
                // Parcels come from a pool and are returned in finally, even if Transact or
                // ReadException throws.
                Parcel data = Parcel.Obtain ();
                Parcel reply = Parcel.Obtain ();
                try {
                    data.WriteInterfaceToken (DESCRIPTOR);
                    data.WriteString (appKey);
                    data.WriteString (appSecret);
                    // Flag 0 makes the call synchronous: Transact returns only after the service
                    // has filled reply.
                    mRemote.Transact (TRANSACTION_GetPlaybackToken, data, reply, 0);
                    // Rethrows any exception the service wrote into the reply; otherwise the
                    // result follows.
                    reply.ReadException ();
                    return reply.ReadString ();
                } finally {
                    reply.Recycle ();
                    data.Recycle ();
                }
            }

            public int GetUserSubscriptionType ()
            {
                Parcel data = Parcel.Obtain ();
                Parcel reply = Parcel.Obtain ();
                try {
                    data.WriteInterfaceToken (DESCRIPTOR);
                    mRemote.Transact (TRANSACTION_GetUserSubscriptionType, data, reply, 0);
                    reply.ReadException ();
                    return reply.ReadInt ();
                } finally {
                    reply.Recycle ();
                    data.Recycle ();
                }
            }

            public String GetUsername ()
            {
                Parcel data = Parcel.Obtain ();
                Parcel reply = Parcel.Obtain ();
                try {
                    data.WriteInterfaceToken (DESCRIPTOR);
                    mRemote.Transact (TRANSACTION_GetUsername, data, reply, 0);
                    reply.ReadException ();
                    return reply.ReadString ();
                } finally {
                    reply.Recycle ();
                    data.Recycle ();
                }
            }
        }

        public abstract String GetPlaybackToken (String appKey, String appSecret);
        public abstract int GetUserSubscriptionType ();
        public abstract String GetUsername ();
    }
}
