// 003's Logger serves the whole library (WebCtrl names it Common.Logger), and 008's helper is the
// CommonUtilities that stops the auto-start before an update is applied.
global using Logger = Dortatro.Diagnostics.ShopStreamConnectAutoStart.Logger;
global using CommonUtilities = TALTANORAutoStartHelper.Program;
