/*
 * How an ad shown by an ad provider ended.
 */
public enum AdShowResult
{
    Failed, Showed, Installed, CancelledByUser
}
