/*
 * Base class for the game tests. The constructor starts the program, and the helpers send command
 * lines to Commands.Run and look up objects by name in Engine.Objects, along with their components
 * and label text. Test parallelization is disabled for the assembly, so tests cannot overlap on
 * shared game state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example as a player would, then types its commands.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Program.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        Transform child = Find(name).transform.FindChild("Text");
        // Reads the Text on the child named "Text" if there is one, as on buttons; otherwise reads
        // the Text on the object itself.
        return (child ? child : Find(name).transform).GetComponent<Text>().text;
    }

    protected static int Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; }
    }
}
