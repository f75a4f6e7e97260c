/*
 * Enumerates nine node kinds, with distinct kinds for empty lists and dictionaries.
 */
namespace RalneTor
{
    public enum NodeType { NULL, LIST, DICTIONARY, EMPTY_DICTIONARY, EMPTY_LIST, VALUE, NUMBER, TEXT, BOOL };
}
