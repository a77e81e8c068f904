/*
 * Defines one compile-time string constant, a message topic name, shared program-wide.
 */
namespace SharedFsDispatch.Utils {
  public static class Constants {
    public const string MESSAGE_TOPIC = "FSCMDINFOS.ORIGINAL";
  }
}
