// Stand-in for the Boo and UnityScript runtimes: empty namespaces, so that the scripts' using lines stay.
namespace Boo.Lang { }
namespace UnityScript.Lang { }
