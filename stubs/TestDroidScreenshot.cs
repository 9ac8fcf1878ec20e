// Stand-in for the vendor's test screenshot helper, which AutoPlay only names.
public class TestDroidScreenshot
{
}
