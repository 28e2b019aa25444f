// Stand-in for Unity's UnityEngine.SceneManagement: the game's files name the namespace and call
// nothing in it.
namespace UnityEngine.SceneManagement
{
}
