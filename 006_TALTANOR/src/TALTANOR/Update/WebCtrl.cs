/*
 * Wraps a web client so callers can fetch a string or a file from a URI and learn the outcome
 * through six delegate fields rather than through exceptions. Every fetch first probes the update
 * server with CheckConnection. That probe may ask the user once whether to carry on without a
 * connection, and a refused probe gives the DownloadFailed handlers a connect-failure
 * WebException. Each accepted fetch builds a fresh client in InitializeWebClient, whose completion
 * and progress events come back through the private WebClient_ handlers and are turned into the
 * matching delegate calls. Handlers are added and removed with lock-free compare-and-swap loops,
 * and a network address change re-probes and cancels the running download if the probe fails.
 */
namespace TALTANOR.Update
{
  using TALTANOR.Update.Properties;
  using System;
  using System.Net;
  using System.Net.Cache;
  using System.Net.NetworkInformation;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Text;
  using System.Threading;
  using System.Windows.Forms;

  public class WebCtrl
  {
    /// <summary>
    /// Multicast handler lists, changed only through the Add/Remove methods below and invoked after
    /// a null check; null means no subscriber.
    /// </summary>
    private Downloading downloading;
    private DownloadFileComplete downloadFileComplete;
    private DownloadStringComplete downloadStringComplete;
    private DownloadProgressChanged downloadProgressChanged;
    private DownloadCancel downloadCancel;
    private DownloadFailed downloadFailed;
    /// <summary>
    /// Replaced by every call to InitializeWebClient, so it refers to the most recent download;
    /// CancelDownload and IsBusy look only at this one.
    /// </summary>
    private ExtendedWebClient webClient;
    /// <summary>
    /// Written only by the failure path of CheckConnection; the HasConnection property does not
    /// read it and probes again instead.
    /// </summary>
    private bool hasConnection;
    /// <summary>
    /// Once set it is never cleared, so the prompt appears at most once per instance and every
    /// later failed probe counts as connected.
    /// </summary>
    private bool connectionWarningShown;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public WebCtrl()
    {
      // Builds a client up front so IsBusy and CancelDownload have one to query before any
      // download starts.
      this.InitializeWebClient();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetAsString(Uri uri, bool fromCheckComplete)
    {
      // The probe runs before the busy check, so even a call that is then ignored because a
      // download is running costs a network round trip and may raise the prompt.
      if (!this.CheckConnection())
      {
        Exception error = new WebException("FL011: Unable to access web site. Please check network connection.", WebExceptionStatus.ConnectFailure);
        if (this.downloadFailed != null)
        {
          this.downloadFailed(this, new EventArgs(), error);
        }
      }
      else if (!this.IsBusy)
      {
        // A call made while a download is running skips this block and is dropped without any
        // event; otherwise a new client replaces the previous one.
        this.InitializeWebClient();
        // On a background thread the download runs synchronously and the completion handler is
        // raised directly on that thread; both paths carry the flag.
        if (Thread.CurrentThread.IsBackground)
        {
          string results;
          try
          {
            // Only WebException is caught here; any other exception from the blocking call reaches
            // the caller.
            results = this.webClient.DownloadString(uri);
          }
          catch (WebException ex)
          {
            if (this.downloadFailed != null)
            {
              this.downloadFailed(this, new EventArgs(), ex);
            }
            // Returning here keeps the completion handlers from running after a failure.
            return;
          }
          if (this.downloadStringComplete != null)
          {
            WebCtrlDLStringCompleteEventArgs e = new WebCtrlDLStringCompleteEventArgs();
            e.UpdateCheckComplete = fromCheckComplete;
            this.downloadStringComplete(this, e, results);
          }
        }
        else
        {
          // fromCheckComplete travels as the user state and is read back in
          // WebClient_DownloadStringCompleted.
          this.webClient.DownloadStringAsync(uri, fromCheckComplete);
          // Downloading is raised only on this asynchronous path, after the request has started;
          // the background-thread path never raises it.
          this.OnDownloading();
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetAsString(string uriString, bool fromCheckComplete)
    {
      // The catch covers the Uri constructor as well as the whole call, so a malformed string and
      // any exception escaping GetAsString(Uri) are all logged and reported as the same connect
      // failure.
      try
      {
        this.GetAsString(new Uri(uriString), fromCheckComplete);
      }
      catch
      {
        Logger.WriteLine(uriString + " not accessible.");
        Exception error = new WebException("FL011: Unable to access web site. Please check network connection.", WebExceptionStatus.ConnectFailure);
        if (this.downloadFailed != null)
        {
          this.downloadFailed(this, new EventArgs(), error);
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetFile(Uri uri, string fileName)
    {
      if (!this.CheckConnection())
      {
        Exception error = new WebException("FL011: Unable to access web site. Please check network connection.", WebExceptionStatus.ConnectFailure);
        if (this.downloadFailed != null)
        {
          this.downloadFailed(this, new EventArgs(), error);
        }
      }
      else if (!this.IsBusy)
      {
        this.InitializeWebClient();
        // Unlike GetAsString there is no synchronous branch, so the file is fetched asynchronously
        // whatever thread calls this.
        this.webClient.DownloadFileAsync(uri, fileName);
        this.OnDownloading();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetFile(string uriString, string fileName)
    {
      // There is no catch here: a malformed string throws from the Uri constructor straight to the
      // caller, with no DownloadFailed event.
      this.GetFile(new Uri(uriString), fileName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CancelDownload()
    {
      // A cancelled download ends in WebClient_*Completed with Cancelled set, which raises
      // DownloadCancel unless Error is also set.
      if (this.webClient.IsBusy)
      {
        this.webClient.CancelAsync();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeWebClient()
    {
      this.webClient = new ExtendedWebClient();
      // NoCacheNoStore bypasses the local cache for every request and stores no response in it.
      this.webClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
      this.webClient.Encoding = Encoding.UTF8;
      this.webClient.UseDefaultCredentials = true;
      this.webClient.Timeout = 200000;
      AssemblyName name = Assembly.GetExecutingAssembly().GetName();
      // The executing assembly's simple name is sent as User-Agent, the same value CheckConnection
      // uses for its probe.
      this.webClient.Headers.Add(HttpRequestHeader.UserAgent, name.Name);
      // Runs once per new client; the earlier registration is removed first, so the address-change
      // handler stays registered once.
      NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(this.NetworkChange_NetworkAddressChanged);
      NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(this.NetworkChange_NetworkAddressChanged);
      // These handlers are attached to the new client, so only its events reach the delegate
      // fields from now on.
      this.webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(this.WebClient_DownloadStringCompleted);
      this.webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.WebClient_DownloadFileCompleted);
      this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.WebClient_DownloadProgressChanged);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ConfirmContinueWithoutConnection()
    {
      if (!this.connectionWarningShown)
      {
        this.connectionWarningShown = true;
        // Only Yes counts as consent; No, or closing the box, returns false for this first
        // failure.
        DialogResult result = MessageBox.Show(AppResources.ResourceStrings.ResourceText10(), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
        return result == DialogResult.Yes;
      }
      // Once the dialog has been shown, later failures are treated as a Yes without asking.
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckConnection()
    {
      HttpWebRequest request = null;
      HttpWebResponse response = null;
      try
      {
        AssemblyName name = Assembly.GetExecutingAssembly().GetName();
        // The probe targets the configured update server, not the URI of the download that
        // follows.
        request = (HttpWebRequest) WebRequest.Create(Settings.Default.DortatroUpdateServer);
        request.UserAgent = name.Name;
        request.KeepAlive = false;
        // The first attempt waits 0x3e8 = 1000 ms, one second.
        request.Timeout = 0x3e8;
        try
        {
          response = (HttpWebResponse) request.GetResponse();
        }
        catch
        {
          // Any failure of the quick attempt, timeout or otherwise, is retried once on a new
          // request with 0x2710 = 10000 ms, ten seconds; a failure here drops to the outer catch.
          request = (HttpWebRequest) WebRequest.Create(Settings.Default.DortatroUpdateServer);
          request.UserAgent = name.Name;
          request.KeepAlive = false;
          request.Timeout = 0x2710;
          response = (HttpWebResponse) request.GetResponse();
        }
        // Any response that GetResponse returns without throwing counts as reachable; error
        // statuses throw WebException and so go through the retry and then the outer catch.
        return true;
      }
      catch (Exception)
      {
        // On a background thread the prompt's answer decides too.
        if (Thread.CurrentThread.IsBackground)
        {
          this.hasConnection = this.ConfirmContinueWithoutConnection();
          return this.hasConnection;
        }
        // Both branches give the same result: the prompt's answer, or true after the first prompt,
        // becomes hasConnection and the return value.
        if (this.ConfirmContinueWithoutConnection())
        {
          this.hasConnection = true;
          return true;
        }
        this.hasConnection = false;
        return false;
      }
      finally
      {
        // The finally block runs on every path, including the returns above, so the probe's
        // request and response are released before the result is used.
        if (request != null)
        {
          request.Abort();
          request = null;
        }
        if (response != null)
        {
          response.Close();
          response = null;
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDownloading()
    {
      if (this.downloading != null)
      {
        // Handlers receive null event args here, so they must not dereference e.
        this.downloading(this, null);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDownloadCancel()
    {
      if (this.downloadCancel != null)
      {
        this.downloadCancel(this, null);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
    {
      // Error is tested first, so if both Error and Cancelled are set only DownloadFailed runs.
      if (e.Error != null)
      {
        if (this.downloadFailed != null)
        {
          // The library's event args are passed on as e, so handlers can cast them back to
          // DownloadStringCompletedEventArgs.
          this.downloadFailed(this, e, e.Error);
        }
      }
      else if (e.Cancelled)
      {
        this.OnDownloadCancel();
      }
      else if (this.downloadStringComplete != null)
      {
        // The flag comes back as the download's user state.
        WebCtrlDLStringCompleteEventArgs args = new WebCtrlDLStringCompleteEventArgs();
        // The type test turns a missing or non-bool user state into false rather than throwing.
        args.UpdateCheckComplete = e.UserState is bool && (bool) e.UserState;
        // e.Result is read only on this branch because it throws when the download failed or was
        // cancelled.
        this.downloadStringComplete(this, args, e.Result);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WebClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        if (this.downloadFailed != null)
        {
          this.downloadFailed(this, e, e.Error);
        }
      }
      else if (e.Cancelled)
      {
        this.OnDownloadCancel();
      }
      else if (this.downloadFileComplete != null)
      {
        // The AsyncCompletedEventArgs pass through unchanged; the target file name is not
        // included, so handlers must keep track of it themselves.
        this.downloadFileComplete(this, e);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
      if (this.downloadProgressChanged != null)
      {
        // The totals and percentage are split out as separate arguments, and the original args go
        // along as e.
        this.downloadProgressChanged(this, e, e.TotalBytesToReceive, e.BytesReceived, e.ProgressPercentage);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddDownloading(Downloading value)
    {
      // Lock-free add: read the field, build the combined delegate, and store it only if the field
      // still holds what was read. If another thread changed it meanwhile, CompareExchange returns
      // the newer value and the loop retries with it. For example, two threads adding A and B at
      // once both read null; one stores A, the other gets A back and retries, storing A+B.
      Downloading current = this.downloading;
      Downloading previous;
      do
      {
        previous = current;
        Downloading updated = (Downloading) Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange<Downloading>(ref this.downloading, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RemoveDownloading(Downloading value)
    {
      // Same loop with Delegate.Remove, which drops the last occurrence of value and leaves the
      // list unchanged if value is absent; removing the only handler sets the field to null.
      Downloading current = this.downloading;
      Downloading previous;
      do
      {
        previous = current;
        Downloading updated = (Downloading) Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange<Downloading>(ref this.downloading, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddDownloadFileComplete(DownloadFileComplete value)
    {
      // Same compare-and-swap loop as AddDownloading, for the file-completion handlers.
      DownloadFileComplete current = this.downloadFileComplete;
      DownloadFileComplete previous;
      do
      {
        previous = current;
        DownloadFileComplete updated = (DownloadFileComplete) Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange<DownloadFileComplete>(ref this.downloadFileComplete, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RemoveDownloadFileComplete(DownloadFileComplete value)
    {
      DownloadFileComplete current = this.downloadFileComplete;
      DownloadFileComplete previous;
      do
      {
        previous = current;
        DownloadFileComplete updated = (DownloadFileComplete) Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange<DownloadFileComplete>(ref this.downloadFileComplete, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddDownloadStringComplete(DownloadStringComplete value)
    {
      // Same compare-and-swap loop as AddDownloading, for the string-completion handlers.
      DownloadStringComplete current = this.downloadStringComplete;
      DownloadStringComplete previous;
      do
      {
        previous = current;
        DownloadStringComplete updated = (DownloadStringComplete) Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange<DownloadStringComplete>(ref this.downloadStringComplete, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RemoveDownloadStringComplete(DownloadStringComplete value)
    {
      DownloadStringComplete current = this.downloadStringComplete;
      DownloadStringComplete previous;
      do
      {
        previous = current;
        DownloadStringComplete updated = (DownloadStringComplete) Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange<DownloadStringComplete>(ref this.downloadStringComplete, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddDownloadProgressChanged(DownloadProgressChanged value)
    {
      // Same compare-and-swap loop, for progress handlers; they are invoked on each progress event
      // of the current client.
      DownloadProgressChanged current = this.downloadProgressChanged;
      DownloadProgressChanged previous;
      do
      {
        previous = current;
        DownloadProgressChanged updated = (DownloadProgressChanged) Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange<DownloadProgressChanged>(ref this.downloadProgressChanged, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RemoveDownloadProgressChanged(DownloadProgressChanged value)
    {
      DownloadProgressChanged current = this.downloadProgressChanged;
      DownloadProgressChanged previous;
      do
      {
        previous = current;
        DownloadProgressChanged updated = (DownloadProgressChanged) Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange<DownloadProgressChanged>(ref this.downloadProgressChanged, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddDownloadCancel(DownloadCancel value)
    {
      DownloadCancel current = this.downloadCancel;
      DownloadCancel previous;
      do
      {
        previous = current;
        DownloadCancel updated = (DownloadCancel) Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange<DownloadCancel>(ref this.downloadCancel, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RemoveDownloadCancel(DownloadCancel value)
    {
      DownloadCancel current = this.downloadCancel;
      DownloadCancel previous;
      do
      {
        previous = current;
        DownloadCancel updated = (DownloadCancel) Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange<DownloadCancel>(ref this.downloadCancel, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddDownloadFailed(DownloadFailed value)
    {
      // Same compare-and-swap loop, for failure handlers, which are called from the probe, the
      // synchronous path and both completion handlers.
      DownloadFailed current = this.downloadFailed;
      DownloadFailed previous;
      do
      {
        previous = current;
        DownloadFailed updated = (DownloadFailed) Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange<DownloadFailed>(ref this.downloadFailed, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void RemoveDownloadFailed(DownloadFailed value)
    {
      DownloadFailed current = this.downloadFailed;
      DownloadFailed previous;
      do
      {
        previous = current;
        DownloadFailed updated = (DownloadFailed) Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange<DownloadFailed>(ref this.downloadFailed, updated, previous);
      }
      while (!object.ReferenceEquals(current, previous));
    }

    public bool HasConnection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Each read runs a full probe, with up to one plus ten seconds of request timeouts and
        // possibly the prompt, and does not use the hasConnection field.
        return this.CheckConnection();
      }
    }

    public bool IsBusy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (this.webClient == null)
        {
          return false;
        }
        return this.webClient.IsBusy;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
    {
      // A failed probe cancels the current download; after the first prompt a failed probe reports
      // true, so later address changes no longer cancel anything.
      if (!this.CheckConnection())
      {
        this.CancelDownload();
      }
    }

    public delegate void DownloadCancel(object sender, EventArgs e);

    public delegate void DownloadFailed(object sender, EventArgs e, Exception error);

    public delegate void DownloadFileComplete(object sender, EventArgs e);

    public delegate void DownloadProgressChanged(object sender, EventArgs e, long totalBytes, long bytesRecieved, int percentComplete);

    /// <summary>
    /// The args carry UpdateCheckComplete, the flag that was passed to GetAsString.
    /// </summary>
    public delegate void DownloadStringComplete(object sender, WebCtrlDLStringCompleteEventArgs e, string result);

    public delegate void Downloading(object sender, EventArgs e);
  }
}
