// Stand-in for the remote-config server: no network. It answers with this machine's clock as the
// server time, which therefore validates.
public class RemoteConfigService
{
	public event System.Action ServerDateTimeUpdated;

	public void UpdateServerDateTime()
	{
		AppDateTime.Validate(System.DateTime.UtcNow);
		if (ServerDateTimeUpdated != null)
			ServerDateTimeUpdated();
	}
}
