/*
 * Turns a level-collection name into a LevelCollection built from embedded XML. GenerateFrom looks
 * the name up in _files and uses the index it finds to pick an entry from xmlDocuments.
 * xmlDocuments parses every string in _xmls on first access and caches the results. The two arrays
 * are paired by position, so _files[i] names the XML in _xmls[i]; reordering one without the other
 * returns the wrong collection.
 */
using System.Xml;

public class GeneratedLevelCollectionHelper {
    
    /// <summary>
    /// Returns null for a null or empty name, for a name not in _files, or for an index with no
    /// parsed document. Otherwise it wraps the cached document, so every call for the same name
    /// passes the same XmlDocument instance.
    /// </summary>
    public static LevelCollection GenerateFrom(string filename) {
        if(string.IsNullOrEmpty(filename))
        return null;
        // -1 means "not found" until the search below sets it.
        int i = -1;
        if (GeneratedLevelCollectionXml._files != null && GeneratedLevelCollectionXml._files.Length > 0) {
            for(int j = 0; j < GeneratedLevelCollectionXml._files.Length; j++) {
                // A case-sensitive compare, so "Floor1" does not match "floor1".
                if (string.Compare(GeneratedLevelCollectionXml._files[j], filename) == 0) {
                    i = j;
                    // Stops at the first match, so if a name appeared twice the earlier index
                    // would win.
                    break;
                }
            }
        }
        if (i == -1)
        return null;
        // Guards against _files holding more names than there are XML strings. For example,
        // GenerateFrom("floor2") finds index 2, which passes because there are five documents, and
        // returns a collection built from the third string.
        if (i < 0 || i >= GeneratedLevelCollectionXml.xmlDocuments.Length)
        return null;
        // Reading xmlDocuments here triggers the one-time parse of every string, so a malformed
        // string anywhere makes LoadXml throw XmlException, even when a different name was
        // requested.
        XmlDocument xmlDocument = GeneratedLevelCollectionXml.xmlDocuments[i];
        return new LevelCollection (xmlDocument, filename);
    }
}


public class GeneratedLevelCollectionXml {
    /// <summary>
    /// Parse cache, null until xmlDocuments is first read.
    /// </summary>
    static XmlDocument[] _xmlDocuments;
    public static XmlDocument[] xmlDocuments {
        get {
            // Parses only on the first read; later reads return the same array without reparsing.
            if (_xmlDocuments == null) {
                int c = _xmls.Length;
                _xmlDocuments = new XmlDocument[c];
                for (int i = 0; i < c; i++) {
                    _xmlDocuments [i] = new XmlDocument ();
                    _xmlDocuments [i].LoadXml(_xmls [i]);
                }
            }
            return _xmlDocuments;
        }
    }
    /// <summary>
    /// Each string is a complete LevelCollection document, and its position must match its name's
    /// position in _files.
    /// </summary>
    static string[] _xmls = new string[]{"<LevelCollection floor='1X' name='Alternative Beginnings' menuTheme='EverdearHard' >  <ShopInfo_Floor description='Can you beat this\nalternative first floor of 30\nsuper hard levels?' thumb='EverdearHard' displayName='Alternative\nBeginnings' price='100' spriteMapFile='' nameInSpriteMap=''/>  <Levels>    <D001 />    <D002 />    <D003 />    <D004 />    <D005 />    <D006 />    <D007 />    <D008 />    <D009 />    <D010 />    <D011 />    <D012 />    <D013 />    <D014 />    <D015 />    <D016 />    <D017 />    <D018 />    <D019 />    <D020 />    <D021 />    <D022 />    <D023 />    <D024 />    <D025 />    <D026 />    <D027 />    <D028 />    <D029 />    <D030 />  </Levels>  </LevelCollection>", "<LevelCollection floor='1' standard='true' name='Tumble Beginnings' menuTheme='Everdear'>    <ShopInfo_Floor description='This set of 30 levels should\nbe good practice for any\naspiring tumblerer.' spriteMapFile='' nameInSpriteMap='' displayName='Tumble\nBeginnings' price='100' thumb='Everdear'/>  <Levels>    <A001introduction />    <A002firstTilting />    <A003 />    <A004 />    <A005 />    <A006firstHinges />    <A007 />    <A008 />    <A009 />    <A010firstBreakable />    <A011firstLasers />    <A012 />    <A013 />    <A014firstSwitch />    <A015firstBoss />    <A016Rowan />    <A017 />    <A018 />    <A019 />    <A020firstCages />    <A021 />    <A022 />    <A023 />    <A024 />    <A025 />    <A026 />    <A027firstMotors />    <A028 />    <A029Quill />    <A030 />  </Levels>  </LevelCollection>", "<LevelCollection floor='2' standard='true' name='Fire in da house' menuTheme='Retro'>  <ShopInfo_Floor description='What&apos;s going on in the\nkitchen? Check out this set\nof 30 levels to find out!' spriteMapFile='' nameInSpriteMap='' displayName='Fire in\nda house' price='100' thumb='Retro'/>  <Levels>    <B001Tobin />    <B002FirstFire />    <B003 />    <B004 />    <B005Tobin />    <B006 />    <B007 />    <B008 />    <B009 />    <B010 />    <B011 />    <B012 />    <B013Quill />    <B014 />    <B015 />    <B016 />    <B017Quill />    <B018 />    <B019Tobin />    <B020Quill />    <B021 />    <B022Quill />    <B023 />    <B024 />    <B025 />    <B026 />    <B027 />    <B028 />    <B029 />    <B030 />  </Levels>  </LevelCollection>", "<LevelCollection floor='3' standard='true' name='Askewer sewer' menuTheme='Sewer'>  <ShopInfo_Floor description='What&apos;s a sewer doing in the\nbuilding? Dr. Bubblegum\nhas really turned this floor\nof 30 levels upside-down!' spriteMapFile='' nameInSpriteMap='' displayName='Askewer sewer' price='100' thumb='Sewer'/>  <Levels>    <C001 />    <C002 />    <C003Quill />    <C004 />    <C005Rowan />    <C006 />    <C007 />    <C008 />    <C009 />    <C010 />    <C011Rowan />    <C012Rowan />    <C013Tobin />    <C014Tobin />    <C015 />    <C016 />    <C017Quill />    <C018 />    <C019 />    <C020 />    <C021 />    <C022 />    <C023 />    <C024 />    <C025 />    <C026Rowan />    <C027Quill />    <C028 />    <C029 />    <C030 />  </Levels></LevelCollection>", "<LevelCollection floor='0' name='Lite' menuTheme='EverdearLite' lite='true'>  <ShopInfo_Floor description='' thumb='' displayName='' price='' spriteMapFile='' nameInSpriteMap=''/>  <Levels>    <Lite001 />    <Lite002 />    <Lite003 />    <Lite004 />    <Lite005 />    <Lite006 />    <Lite007 />    <Lite008 />    <Lite009 />    <Lite010 />    <Lite011 />    <Lite012 />    <Lite013 />    <Lite014 />    <Lite015 />  </Levels>  </LevelCollection>"};
    /// <summary>
    /// Lookup keys for GenerateFrom. Replacing this array changes which names resolve to which
    /// index but does not rebuild cached documents.
    /// </summary>
    public static string[] _files = new string[] {"altfloor1","floor1","floor2","floor3","liteFloor1"};
}
