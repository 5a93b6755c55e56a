/// <summary>
/// Answers of a rewarded video to the caller of ADManager.showVideo(ADCallback, int), each with the
/// ad index that the caller passed.
/// </summary>
public interface ADCallback
{
    void onVideoComplete(int index);
    void onVideoFailed(int index);
    void onVideoClose(int index);
    void onVideoShow(int index);
}
