using System;

// The settings of one platform (store); AndroidDefinition and its store definitions build on it.
[Serializable]
public class PlatformDefinition : BasePluginDefinition
{
}
