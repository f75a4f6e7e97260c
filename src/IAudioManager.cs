/*
 * Declares how callers obtain an AudioObject and index collections of AudioItem values.
 */
using System.Collections.Generic;
using RenvaTra.Modules.AudioModules;

public interface IAudioManager
{
    AudioObject GetAudioObject();
    void IndexAudioItemCollection(IEnumerable<AudioItem> collection);
}
