global using Mimenia.SDK;
global using Mimenia.SDK.Items;
global using Mimenia.SDK.GUI;
global using Mimenia.SDK.Entities;
global using Mimenia.SDK.Plugins;
