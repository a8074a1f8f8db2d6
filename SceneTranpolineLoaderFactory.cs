using Gopher;

/// <summary>
/// Creates the game's scene loader. SceneTranpoline finds this class by its name.
/// </summary>
public class SceneTranpolineLoaderFactory : SceneTranpoline.ILoaderFactory
{
    public SceneTranpoline.ILoader CreateLoader(string nextScene, params object[] args)
    {
        return new SceneTranpolineLoader(nextScene);
    }
}

/// <summary>
/// Goes through the "Loading" scene to the next scene; each stage is done at once.
/// </summary>
public class SceneTranpolineLoader : SceneTranpoline.ILoader
{
    public SceneTranpolineLoader(string nextScene)
    {
        NextScene = nextScene;
    }

    public string LoadingScene { get { return "Loading"; } }
    public string NextScene { get; private set; }

    public void OnPreloadStart() { }
    public bool HasPreloaded() { return true; }
    public void OnLoadStart() { }
    public bool HasLoaded() { return true; }
    public void OnPostloadStart() { }
    public bool HasPostloaded() { return true; }
    public void OnFinished() { }
}
