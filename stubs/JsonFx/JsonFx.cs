// Stand-in for the JsonFx library: the replies name only its namespace (`using JsonFx.Json;`) and
// call nothing in it, so it holds no public member.
namespace JsonFx.Json
{
    static class Namespace
    {
    }
}
