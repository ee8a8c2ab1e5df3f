// Stand-in for the Immersion TouchSense haptics plugin: a device with no actuator, so effects play silently.
public class TouchSense
{
	public static readonly TouchSense instance = new TouchSense();

	public void playBuiltinEffect(int effectId) { }

	public void stopPlayingBuiltinEffect() { }
}
