/// <summary>
/// Maps two help topics to the fixed integer identifiers 350 and 351.
/// </summary>
public enum HelpTopicID
{
    DiagnosticParameterWindow = 350,
    DiagnosticParameterWindowConfigurationDlg = 351
}
