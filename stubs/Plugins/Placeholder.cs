namespace PluginsStandIn { }
