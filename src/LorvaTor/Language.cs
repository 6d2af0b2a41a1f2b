/*
 * Supported languages, numbered from 1, so the default value zero matches no member.
 */
namespace LorvaTor
{
    public enum Language
    {
        English = 1,
        Spanish = 2,
        German = 3
    }
}
