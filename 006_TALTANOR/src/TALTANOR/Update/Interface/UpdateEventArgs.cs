/*
 * Event data of the update process: download progress, check and retrieval results, apply start,
 * status and finish, failures and updater state changes. The global alias makes the namespace
 * reachable as UpdateEventArgs throughout the project. Every class that carries values sets them
 * once in its constructor behind private setters. ApplyUpdateBeginEventArgs is the exception,
 * since a handler sets its CloseApp.
 */
global using UpdateEventArgs = TALTANOR.Update.Interface.UpdateEventArgs;
using System;

namespace TALTANOR.Update.Interface.UpdateEventArgs
{
    public class ApplyStatusChangedEventArgs : EventArgs
    {
        public ApplyStatusChangedEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public class UpdateProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// PercentComplete is passed in rather than computed, so nothing ties it to the byte
        /// counts. For example, 512 of 2048 bytes would be 25 only if the caller passes 25.
        /// </summary>
        public UpdateProgressChangedEventArgs(long totalBytes, long bytesReceived, int percentComplete)
        {
            TotalBytes = totalBytes;
            BytesReceived = bytesReceived;
            PercentComplete = percentComplete;
        }

        public long TotalBytes { get; private set; }
        public long BytesReceived { get; private set; }
        public int PercentComplete { get; private set; }
    }

    public class CheckUpdatesCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given, and the flag and the update are not checked against
        /// each other.
        /// </summary>
        public CheckUpdatesCompleteEventArgs(bool updateAvailable, IUpdate update)
        {
            UpdateAvailable = updateAvailable;
            Update = update;
        }

        public bool UpdateAvailable { get; private set; }
        public IUpdate Update { get; private set; }
    }

    public class GetUpdateCompleteEventArgs : EventArgs
    {
        public GetUpdateCompleteEventArgs(IUpdate update)
        {
            Update = update;
        }

        public IUpdate Update { get; private set; }
    }

    public class ApplyUpdateBeginEventArgs : EventArgs
    {
        /// <summary>
        /// Whether the application must close for the update to be applied.
        /// </summary>
        public bool CloseApp { get; set; }
    }

    public class ApplyUpdateCompleteEventArgs : EventArgs
    {
    }

    public class UpdateFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the exception, the state the updater was in, a message and the payload kind
        /// involved, so a handler can tell which kind of download failed and at which stage.
        /// </summary>
        public UpdateFailedEventArgs(Exception error, UpdateState state, string message, PayloadType payloadType)
        {
            Error = error;
            State = state;
            Message = message;
            PayloadType = payloadType;
        }

        public Exception Error { get; private set; }
        public UpdateState State { get; private set; }
        public string Message { get; private set; }
        public PayloadType PayloadType { get; private set; }
    }

    public class UpdaterStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The old and new states are stored as passed, and nothing here requires them to differ.
        /// </summary>
        public UpdaterStateChangedEventArgs(Updater updater, UpdateState oldState, UpdateState newState)
        {
            Updater = updater;
            OldState = oldState;
            NewState = newState;
        }

        public Updater Updater { get; private set; }
        public UpdateState OldState { get; private set; }
        public UpdateState NewState { get; private set; }
    }
}
