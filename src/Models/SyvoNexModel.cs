/*
 * Builds an in-memory table of countries and territories, one AlsaDexRegionModel per entry, each
 * carrying an ISO 3166-1 alpha-3 code, a three-digit numeric code and display names in six
 * languages. The constructor runs CreateRegionsList once, and that method assigns a new list
 * through the private setter and then appends every entry in alphabetical order of the alpha-3
 * code. Callers read the result through EvvovikRegions, which hands back that one list object for
 * the whole life of the instance. Nothing is static, so each SyvoNexModel owns a separate list.
 */
using System.Collections.Generic;

namespace RallaLin.Models
{
    /// <summary>
    /// Holds no state beyond the region list. Two instances never share a list or its entries,
    /// because CreateRegionsList runs per instance and builds new objects each time. Creating many
    /// instances repeats the 248 constructor calls and allocations each time.
    /// </summary>
    class SyvoNexModel
    {
        /// <summary>
        /// Backing field for EvvovikRegions. It is null only until the constructor has run
        /// CreateRegionsList.
        /// </summary>
        private List<AlsaDexRegionModel> _evvovikRegions;
        
        /// <summary>
        /// The list is filled here so that EvvovikRegions is never null once an instance exists.
        /// </summary>
        public SyvoNexModel()
        {
           

            // This is the only call to CreateRegionsList in the class. The constructor does
            // nothing else, so as soon as it returns, EvvovikRegions is fully populated and no
            // partly filled list can be seen from outside.
            CreateRegionsList();
        }

        /// <summary>
        /// Exposes the backing list directly rather than a read-only view. A caller that adds,
        /// removes or reorders items changes what every later reader of this same instance sees,
        /// although it cannot swap in a different list.
        /// </summary>
        public List<AlsaDexRegionModel> EvvovikRegions
        {
            // Performs no lazy creation or null check. It depends on the constructor having filled
            // the field already.
            get
            {
                // Returns the stored reference, which is how C# treats a List field. Two reads of
                // EvvovikRegions on one instance therefore give the same object.
                return _evvovikRegions;
            }
            // Being private, only code inside this class can replace the list. In the shown code
            // that happens once, at the start of CreateRegionsList.
            private set
            {
                // Replaces the reference outright. Anything that still holds the old list keeps
                // the old object and no longer sees updates to this property.
                _evvovikRegions = value;
            }
        }

        /// <summary>
        /// Creates a new list and then appends the entries in source order, so the order of the
        /// calls below is exactly the order of the items. If this method were called a second time,
        /// it would drop the reference to the first list and build a fresh one with new objects,
        /// leaving earlier holders on the old list. The first argument is the alpha-3 code, the
        /// second the numeric code, and the remaining six are names in the column order noted
        /// inside the method.
        /// </summary>
        private void CreateRegionsList()
        {
            // to make it easier to reading new entries
            // alpha3, isonum, en, en-AU, de-DE, fr-FR, es-ES, it-IT

            EvvovikRegions = new List<AlsaDexRegionModel>();
            // First entry. From here to the end the rows are kept in ascending order of the
            // alpha-3 code, so a new row belongs in its alphabetical slot to preserve that order.
            // Aruba shows the plain case where all six name columns hold the same text.
            EvvovikRegions.Add(new AlsaDexRegionModel("ABW", "533", "Aruba", "Aruba", "Aruba", "Aruba", "Aruba", "Aruba"));
            // Numeric codes are strings, so leading zeros survive. "004" stays three characters,
            // whereas parsing it as an integer gives 4. Because every code here has three digits,
            // comparing the strings as text orders them the same way as their numbers: "004" comes
            // before "010" both ways, while unpadded "4" and "10" would sort the wrong way as
            // text.
            EvvovikRegions.Add(new AlsaDexRegionModel("AFG", "004", "Afghanistan", "Afghanistan", "Afghanistan", "Afghanistan", "Afganistán", "Afghanistan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("AGO", "024", "Angola", "Angola", "Angola", "Angola", "Angola", "Angola"));
            EvvovikRegions.Add(new AlsaDexRegionModel("AIA", "660", "Anguilla", "Anguilla", "Anguilla", "Anguilla", "Anguilla", "Anguilla"));
            // The names contain non-ASCII letters such as Å, ç, é and ü. The source file must be
            // saved in an encoding that keeps them, or the stored names change silently when the
            // file is rebuilt.
            EvvovikRegions.Add(new AlsaDexRegionModel("ALA", "248", "Åland Islands", "Åland Islands", "Ålandinseln", "Åland (îles)", "Islas Åland", "Isole Åland"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ALB", "008", "Albania", "Albania", "Albanien", "Albanie", "Albania", "Albania"));
            EvvovikRegions.Add(new AlsaDexRegionModel("AND", "020", "Andorra", "Andorra", "Andorra", "Andorre", "Andorra", "Andorra"));
            // Row for the United Arab Emirates. The translated names differ from the English text,
            // as in most rows, so lookups by name only succeed in the matching language column.
            // Comparing the alpha-3 code, here "ARE", avoids depending on which language a caller
            // passes.
            EvvovikRegions.Add(new AlsaDexRegionModel("ARE", "784", "United Arab Emirates", "United Arab Emirates", "Vereinigte Arabische Emirate", "Émirats Arabes Unis", "Emiratos Árabes Unidos", "Emirati Arabi Uniti"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ARG", "032", "Argentina", "Argentina", "Argentinien", "Argentine", "Argentina", "Argentina"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ARM", "051", "Armenia", "Armenia", "Armenien", "Arménie", "Armenia", "Armenia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ASM", "016", "American Samoa", "American Samoa", "Amerikanisch-Samoa", "Samoa américaines", "Samoa Americana", "Samoa Americane"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ATA", "010", "Antarctica", "Antarctica", "Antarktis", "Antarctique", "Antártida", "Antartide"));
            // One of the longest rows. The French name here is "Terres australes et antarctiques
            // françaises", about 44 characters, so any fixed-width display or storage of these
            // names must allow for text of that length and more. See also the Saint Helena row
            // further down.
            EvvovikRegions.Add(new AlsaDexRegionModel("ATF", "260", "French Southern and Antarctic Lands", "French Southern and Antarctic Lands", "Französische Süd- und Antarktisgebiete", "Terres australes et antarctiques françaises", "Tierras Australes y Antárticas Francesas", "Terre Australi e Antartiche Francesi"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ATG", "028", "Antigua and Barbuda", "Antigua and Barbuda", "Antigua und Barbuda", "Antigua et Barbuda", "Antigua y Barbuda", "Antigua e Barbuda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("AUS", "036", "Australia", "Australia", "Australien", "Australie", "Australia", "Australia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("AUT", "040", "Austria", "Austria", "Österreich", "Autriche", "Austria", "Austria"));
            EvvovikRegions.Add(new AlsaDexRegionModel("AZE", "031", "Azerbaijan", "Azerbaijan", "Aserbaidschan", "Azerbaïdjan", "Azerbaiyán", "Azerbaigian"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BDI", "108", "Burundi", "Burundi", "Burundi", "Burundi", "Burundi", "Burundi"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BEL", "056", "Belgium", "Belgium", "Belgien", "Belgique", "Bélgica", "Belgio"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BEN", "204", "Benin", "Benin", "Benin", "Bénin", "Benín", "Benin"));
            // Several names contain commas, as in "Bonaire, Sint Eustatius and Saba". Splitting a
            // name on commas or writing it to comma-separated text without quoting would break
            // this name into pieces.
            EvvovikRegions.Add(new AlsaDexRegionModel("BES", "535", "Bonaire, Sint Eustatius and Saba", "Bonaire, Sint Eustatius and Saba", "Bonaire, St. Eustatius und Saba", "Bonaire, Saint-Eustache et Saba", "Bonaire, San Eustaquio y Saba", "Bonaire, Saint Eustatius e Saba"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BFA", "854", "Burkina Faso", "Burkina Faso", "Burkina Faso", "Burkina-Faso", "Burkina Faso", "Burkina Faso"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BGD", "050", "Bangladesh", "Bangladesh", "Bangladesch", "Bangladesh", "Bangladesh", "Bangladesh"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BGR", "100", "Bulgaria", "Bulgaria", "Bulgarien", "Bulgarie", "Bulgaria", "Bulgaria"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BHR", "048", "Bahrain", "Bahrain", "Bahrain", "Bahreïn", "Baréin", "Bahrein"));
            // The English columns use an inverted form, "Bahamas, The", while the German, French,
            // Spanish and Italian columns use plain "Bahamas". Sorting by the English name
            // therefore places this row under B by its first word, not under T.
            EvvovikRegions.Add(new AlsaDexRegionModel("BHS", "044", "Bahamas, The", "Bahamas, The", "Bahamas", "Bahamas", "Bahamas", "Bahamas"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BIH", "070", "Bosnia and Herzegovina", "Bosnia and Herzegovina", "Bosnien und Herzegowina", "Bosnie-Herzégovine", "Bosnia y Herzegovina", "Bosnia ed Erzegovina"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BLM", "652", "Saint Barthélemy", "Saint Barthélemy", "Saint-Barthélemy", "Saint Barthélemy", "San Bartolomé", "Saint Barthélemy"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BLR", "112", "Belarus", "Belarus", "Belarus", "Bélarus", "Belarús", "Belarus"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BLZ", "084", "Belize", "Belize", "Belize", "Belize", "Belice", "Belize"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BMU", "060", "Bermuda", "Bermuda", "Bermudas", "Bermudes", "Bermudas", "Bermuda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BOL", "068", "Bolivia", "Bolivia", "Bolivien", "Bolivie", "Bolivia", "Bolivia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BRA", "076", "Brazil", "Brazil", "Brasilien", "Brésil", "Brasil", "Brasile"));
            // The French column sometimes adds an article in parentheses, as "Barbade (La)". Other
            // French names invert the word order the same way, for example "Bouvet (Île)" two rows
            // below, so French alphabetical order groups these rows under their main word.
            EvvovikRegions.Add(new AlsaDexRegionModel("BRB", "052", "Barbados", "Barbados", "Barbados", "Barbade (La)", "Barbados", "Barbados"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BRN", "096", "Brunei", "Brunei", "Brunei", "Brunei", "Brunéi", "Brunei"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BTN", "064", "Bhutan", "Bhutan", "Bhutan", "Bhoutan", "Bután", "Bhutan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BVT", "074", "Bouvet Island", "Bouvet Island", "Bouvetinsel", "Bouvet (Île)", "Isla Bouvet", "Isola Bouvet"));
            EvvovikRegions.Add(new AlsaDexRegionModel("BWA", "072", "Botswana", "Botswana", "Botsuana", "Botswana", "Botsuana", "Botswana"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CAF", "140", "Central African Republic", "Central African Republic", "Zentralafrikanische Republik", "République centrafricaine", "República Centroafricana", "Repubblica Centrafricana"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CAN", "124", "Canada", "Canada", "Kanada", "Canada", "Canadá", "Canada"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CCK", "166", "Cocos (Keeling) Islands", "Cocos (Keeling) Islands", "Kokosinseln", "Cocos-Keeling (Îles)", "Islas Cocos (Keeling)", "Isole Cocos (Keeling)"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CHE", "756", "Switzerland", "Switzerland", "Schweiz", "Suisse", "Suiza", "Svizzera"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CHL", "152", "Chile", "Chile", "Chile", "Chili", "Chile", "Cile"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CHN", "156", "China", "China", "China", "Chine", "China", "Cina"));
            // The apostrophe differs by column. The English, German and Spanish names use the
            // ASCII character in "Côte d'Ivoire", but the French name uses a typographic right
            // quote. An exact string comparison between the French and English text fails even
            // though they look alike. The same typographic quote appears in a later French name
            // for the British Indian Ocean Territory.
            EvvovikRegions.Add(new AlsaDexRegionModel("CIV", "384", "Côte d'Ivoire", "Côte d'Ivoire", "Côte d'Ivoire", "Côte d’Ivoire", "Côte d'Ivoire", "Costa d'Avorio"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CMR", "120", "Cameroon", "Cameroon", "Kamerun", "Cameroun", "Camerún", "Camerun"));
            // Two neighbouring rows both read "Congo" in some languages. COD uses the longer
            // names, while COG, on the next line, is just "Congo" in all six columns. Only the
            // codes, "COD" with "180" and "COG" with "178", reliably tell the two apart.
            EvvovikRegions.Add(new AlsaDexRegionModel("COD", "180", "Congo (DRC)", "Congo (DRC)", "Kongo, Demokratische Republik", "Congo (République Démocratique du)", "Congo (RDC)", "Repubblica democratica del Congo"));
            EvvovikRegions.Add(new AlsaDexRegionModel("COG", "178", "Congo", "Congo", "Kongo", "Congo", "Congo", "Congo"));
            EvvovikRegions.Add(new AlsaDexRegionModel("COK", "184", "Cook Islands", "Cook Islands", "Cookinseln", "Cook (Îles)", "Islas Cook", "Isole Cook"));
            EvvovikRegions.Add(new AlsaDexRegionModel("COL", "170", "Colombia", "Colombia", "Kolumbien", "Colombie", "Colombia", "Colombia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("COM", "174", "Comoros", "Comoros", "Komoren", "Comores", "Comoras", "Comore"));
            // In four of the six name columns the Portuguese-form name "Cabo Verde" is used, while
            // German uses "Kap Verde". Searching by the English text therefore needs "Cabo", not
            // "Cape".
            EvvovikRegions.Add(new AlsaDexRegionModel("CPV", "132", "Cabo Verde", "Cabo Verde", "Kap Verde", "Cabo Verde", "Cabo Verde", "Cabo Verde"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CRI", "188", "Costa Rica", "Costa Rica", "Costa Rica", "Costa Rica", "Costa Rica", "Costa Rica"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CUB", "192", "Cuba", "Cuba", "Kuba", "Cuba", "Cuba", "Cuba"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CUW", "531", "Curaçao", "Curaçao", "Curaçao", "Curaçao", "Curazao", "Curaçao"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CXR", "162", "Christmas Island", "Christmas Island", "Weihnachtsinsel", "Christmas (Île)", "Isla Christmas", "Isola Christmas"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CYM", "136", "Cayman Islands", "Cayman Islands", "Kaimaninseln", "Caïmans (Îles)", "Islas Caimán", "Isole Cayman"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CYP", "196", "Cyprus", "Cyprus", "Zypern", "Chypre", "Chipre", "Cipro"));
            EvvovikRegions.Add(new AlsaDexRegionModel("CZE", "203", "Czech Republic", "Czech Republic", "Tschechische Republik", "République tchèque", "República Checa", "Repubblica Ceca"));
            // Shows why code order and name order differ. DEU sits between CZE and DJI here, but
            // by its English name "Germany" it would fall between Georgia and Ghana, and by the
            // German name "Deutschland" among the D names. A caller that wants a list sorted by
            // display name has to sort it in the chosen language itself.
            EvvovikRegions.Add(new AlsaDexRegionModel("DEU", "276", "Germany", "Germany", "Deutschland", "Allemagne", "Alemania", "Germania"));
            EvvovikRegions.Add(new AlsaDexRegionModel("DJI", "262", "Djibouti", "Djibouti", "Dschibuti", "Djibouti", "Yibuti", "Gibuti"));
            EvvovikRegions.Add(new AlsaDexRegionModel("DMA", "212", "Dominica", "Dominica", "Dominica", "Dominique (La)", "Dominica", "Dominica"));
            EvvovikRegions.Add(new AlsaDexRegionModel("DNK", "208", "Denmark", "Denmark", "Dänemark", "Danemark", "Dinamarca", "Danimarca"));
            EvvovikRegions.Add(new AlsaDexRegionModel("DOM", "214", "Dominican Republic", "Dominican Republic", "Dominikanische Republik", "République dominicaine", "República Dominicana", "Repubblica dominicana"));
            EvvovikRegions.Add(new AlsaDexRegionModel("DZA", "012", "Algeria", "Algeria", "Algerien", "Algérie", "Argelia", "Algeria"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ECU", "218", "Ecuador", "Ecuador", "Ecuador", "Équateur", "Ecuador", "Ecuador"));
            EvvovikRegions.Add(new AlsaDexRegionModel("EGY", "818", "Egypt", "Egypt", "Ägypten", "Égypte", "Egipto", "Egitto"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ERI", "232", "Eritrea", "Eritrea", "Eritrea", "Érythrée", "Eritrea", "Eritrea"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ESP", "724", "Spain", "Spain", "Spanien", "Espagne", "España", "Spagna"));
            EvvovikRegions.Add(new AlsaDexRegionModel("EST", "233", "Estonia", "Estonia", "Estland", "Estonie", "Estonia", "Estonia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ETH", "231", "Ethiopia", "Ethiopia", "Äthiopien", "Éthiopie", "Etiopía", "Etiopia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("FIN", "246", "Finland", "Finland", "Finnland", "Finlande", "Finlandia", "Finlandia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("FJI", "242", "Fiji Islands", "Fiji Islands", "Fidschi", "République des Fidji", "Islas Fiyi", "Isole Figi"));
            // Parentheses carry alternative names here. English puts "Islas Malvinas" in brackets,
            // while the Spanish column reverses the order with "Islas Malvinas (Falkland
            // Islands)". Matching on a single word therefore depends on the column.
            EvvovikRegions.Add(new AlsaDexRegionModel("FLK", "238", "Falkland Islands (Islas Malvinas)", "Falkland Islands (Islas Malvinas)", "Falklandinseln (Malwinen)", "Falkland (îles Falkland ou Malouines)", "Islas Malvinas (Falkland Islands)", "Isole Falkland (Isole Malvine)"));
            EvvovikRegions.Add(new AlsaDexRegionModel("FRA", "250", "France", "France", "Frankreich", "France", "Francia", "Francia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("FRO", "234", "Faroe Islands", "Faroe Islands", "Färöer", "Féroé (Îles)", "Islas Feroe", "Fær Øer"));
            EvvovikRegions.Add(new AlsaDexRegionModel("FSM", "583", "Micronesia", "Micronesia", "Mikronesien", "Micronésie", "Micronesia", "Micronesia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GAB", "266", "Gabon", "Gabon", "Gabun", "Gabon", "Gabón", "Gabon"));
            // Numeric codes do not follow the alphabetical order of the alpha-3 codes. GBR has
            // "826", while the next row, GEO, has "268". Sorting the list by the second argument
            // gives a different order from the source order.
            EvvovikRegions.Add(new AlsaDexRegionModel("GBR", "826", "United Kingdom", "United Kingdom", "Vereinigtes Königreich", "Royaume-Uni", "Reino Unido", "Regno Unito"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GEO", "268", "Georgia", "Georgia", "Georgien", "Géorgie", "Georgia", "Georgia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GGY", "831", "Guernsey", "Guernsey", "Guernsey", "Guernesey", "Guernsey", "Guernsey"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GHA", "288", "Ghana", "Ghana", "Ghana", "Ghana", "Ghana", "Ghana"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GIB", "292", "Gibraltar", "Gibraltar", "Gibraltar", "Gibraltar", "Gibraltar", "Gibilterra"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GIN", "324", "Guinea", "Guinea", "Guinea", "Guinée", "Guinea", "Guinea"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GLP", "312", "Guadeloupe", "Guadeloupe", "Guadeloupe", "Guadeloupe", "Guadalupe", "Guadalupa"));
            // The Spanish and Italian columns both read "Gambia", yet the English columns add a
            // suffix, "Gambia, The", in the same inverted style as the Bahamas row.
            EvvovikRegions.Add(new AlsaDexRegionModel("GMB", "270", "Gambia, The", "Gambia, The", "Gambia", "Gambie", "Gambia ", "Gambia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GNB", "624", "Guinea-Bissau", "Guinea-Bissau", "Guinea-Bissau", "Guinée-Bissau", "Guinea-Bissau", "Guinea-Bissau"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GNQ", "226", "Equatorial Guinea", "Equatorial Guinea", "Äquatorialguinea", "Guinée équatoriale", "Guinea Ecuatorial", "Guinea Equatoriale"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GRC", "300", "Greece", "Greece", "Griechenland", "Grèce", "Grecia", "Grecia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GRD", "308", "Grenada", "Grenada", "Grenada", "Grenade", "Granada", "Grenada"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GRL", "304", "Greenland", "Greenland", "Grönland", "Groenland", "Groenlandia", "Groenlandia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GTM", "320", "Guatemala", "Guatemala", "Guatemala", "Guatemala", "Guatemala", "Guatemala"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GUF", "254", "French Guiana", "French Guiana", "Französisch-Guayana", "Guyane française", "Guayana Francesa", "Guayana Francese"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GUM", "316", "Guam", "Guam", "Guam", "Guam", "Guam", "Guam"));
            EvvovikRegions.Add(new AlsaDexRegionModel("GUY", "328", "Guyana", "Guyana", "Guyana", "Guyana", "Guyana", "Guyana"));
            // Special administrative regions carry a suffix that differs in each language, "SAR",
            // "R.A.S." or "RAE". Text matching on the bare name "Hong Kong" must allow for the
            // extra words. The same applies to the Macao row further down.
            EvvovikRegions.Add(new AlsaDexRegionModel("HKG", "344", "Hong Kong SAR", "Hong Kong SAR", "Hongkong SAR", "Hong Kong (R.A.S.)", "Hong Kong RAE", "Hong Kong - R.A.S. "));
            EvvovikRegions.Add(new AlsaDexRegionModel("HMD", "334", "Heard Island and McDonald Islands", "Heard Island and McDonald Islands", "Heard und McDonaldinseln", "Heard et McDonald (Îles)", "Islas Heard y McDonald", "Heard e McDonald"));
            EvvovikRegions.Add(new AlsaDexRegionModel("HND", "340", "Honduras", "Honduras", "Honduras", "Honduras", "Honduras", "Honduras"));
            EvvovikRegions.Add(new AlsaDexRegionModel("HRV", "191", "Croatia", "Croatia", "Kroatien", "Croatie", "Croacia", "Croazia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("HTI", "332", "Haiti", "Haiti", "Haiti", "Haïti", "Haití", "Haiti"));
            EvvovikRegions.Add(new AlsaDexRegionModel("HUN", "348", "Hungary", "Hungary", "Ungarn", "Hongrie", "Hungría", "Ungheria"));
            EvvovikRegions.Add(new AlsaDexRegionModel("IDN", "360", "Indonesia", "Indonesia", "Indonesien", "Indonésie", "Indonesia", "Indonesia"));
            // Another inverted English form, "Man, Isle of". It sorts under M in the English
            // columns, while the German "Insel Man" sorts under I.
            EvvovikRegions.Add(new AlsaDexRegionModel("IMN", "833", "Man, Isle of", "Man, Isle of", "Insel Man", "Man (Île de)", "Man, Isla de", "Isola di Man"));
            EvvovikRegions.Add(new AlsaDexRegionModel("IND", "356", "India", "India", "Indien", "Inde", "India", "India"));
            EvvovikRegions.Add(new AlsaDexRegionModel("IOT", "086", "British Indian Ocean Territory", "British Indian Ocean Territory", "Britisches Territorium im Indischen Ozean", "Territoires britanniques de l’Océan Indien", "Territorios británicos del océano Índico", "Territorio britannico dell'Oceano indiano"));
            EvvovikRegions.Add(new AlsaDexRegionModel("IRL", "372", "Ireland", "Ireland", "Irland", "Irlande", "Irlanda", "Irlanda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("IRN", "364", "Iran", "Iran", "Iran", "Iran", "Irán", "Iran"));
            EvvovikRegions.Add(new AlsaDexRegionModel("IRQ", "368", "Iraq", "Iraq", "Irak", "Irak", "Irak", "Iraq"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ISL", "352", "Iceland", "Iceland", "Island", "Islande", "Islandia", "Islanda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ISR", "376", "Israel", "Israel", "Israel", "Israël", "Israel", "Israele"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ITA", "380", "Italy", "Italy", "Italien", "Italie", "Italia", "Italia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("JAM", "388", "Jamaica", "Jamaica", "Jamaika", "Jamaïque", "Jamaica", "Giamaica"));
            EvvovikRegions.Add(new AlsaDexRegionModel("JEY", "832", "Jersey", "Jersey", "Jersey", "Jersey", "Jersey", "Jersey"));
            EvvovikRegions.Add(new AlsaDexRegionModel("JOR", "400", "Jordan", "Jordan", "Jordanien", "Jordanie", "Jordania", "Giordania"));
            EvvovikRegions.Add(new AlsaDexRegionModel("JPN", "392", "Japan", "Japan", "Japan", "Japon", "Japón", "Giappone"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KAZ", "398", "Kazakhstan", "Kazakhstan", "Kasachstan", "Kazakhstan", "Kazajistán", "Kazakhstan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KEN", "404", "Kenya", "Kenya", "Kenia", "Kenya", "Kenia", "Kenya"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KGZ", "417", "Kyrgyzstan", "Kyrgyzstan", "Kirgisistan", "Kirghizistan", "Kirguistán", "Kirghizistan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KHM", "116", "Cambodia", "Cambodia", "Kambodscha", "Cambodge", "Camboya", "Cambogia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KIR", "296", "Kiribati", "Kiribati", "Kiribati", "Kiribati", "Kiribati", "Kiribati"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KNA", "659", "St. Kitts and Nevis", "St. Kitts and Nevis", "St. Kitts und Nevis", "Saint-Kitts-et-Nevis", "San Cristóbal y Nieves", "Saint Kitts e Nevis"));
            // The KOR row uses the short name "Korea" in the English and German columns, while the
            // PRK row later in the list uses "North Korea" and "Demokratische Volksrepublik
            // Korea". A search for "Korea" in English text matches both rows, so the code is the
            // unambiguous key.
            EvvovikRegions.Add(new AlsaDexRegionModel("KOR", "410", "Korea", "Korea", "Korea", "Corée", "Corea del Sur", "Corea"));
            EvvovikRegions.Add(new AlsaDexRegionModel("KWT", "414", "Kuwait", "Kuwait", "Kuwait", "Koweït", "Kuwait", "Kuwait"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LAO", "418", "Laos", "Laos", "Laos", "Laos", "Laos", "Laos"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LBN", "422", "Lebanon", "Lebanon", "Libanon", "Liban", "Líbano", "Libano"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LBR", "430", "Liberia", "Liberia", "Liberia", "Liberia", "Liberia", "Liberia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LBY", "434", "Libya", "Libya", "Libyen", "Libye", "Libia", "Libia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LCA", "662", "St. Lucia", "St. Lucia", "St. Lucia", "Sainte-Lucie", "Santa Lucía", "Saint Lucia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LIE", "438", "Liechtenstein", "Liechtenstein", "Liechtenstein", "Liechtenstein", "Liechtenstein", "Liechtenstein"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LKA", "144", "Sri Lanka", "Sri Lanka", "Sri Lanka", "Sri Lanka", "Sri Lanka", "Sri Lanka"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LSO", "426", "Lesotho", "Lesotho", "Lesotho", "Lesotho", "Lesotho", "Lesotho"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LTU", "440", "Lithuania", "Lithuania", "Litauen", "Lituanie", "Lituania", "Lituania"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LUX", "442", "Luxembourg", "Luxembourg", "Luxemburg", "Luxembourg", "Luxemburgo", "Lussemburgo"));
            EvvovikRegions.Add(new AlsaDexRegionModel("LVA", "428", "Latvia", "Latvia", "Lettland", "Lettonie", "Letonia", "Lettonia"));
            // Uses the "SAR" suffix pattern again, with the German "Macau (SAR)" spelled
            // differently from the English "Macao SAR". Searching across columns for one spelling
            // misses the other.
            EvvovikRegions.Add(new AlsaDexRegionModel("MAC", "446", "Macao SAR", "Macao SAR", "Macau (SAR)", "Macao (R.A.S.)", "Macao RAE", "Macao - R.A.S."));
            EvvovikRegions.Add(new AlsaDexRegionModel("MAF", "663", "Saint Martin (French part)", "Saint Martin (French part)", "St. Martin (französischer Teil)", "Saint-Martin (partie française)", "San Martín (zona francesa)", "Saint Martin (parte francese)"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MAR", "504", "Morocco", "Morocco", "Marokko", "Maroc", "Marruecos", "Marocco"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MCO", "492", "Monaco", "Monaco", "Monaco", "Monaco", "Mónaco", "Monaco"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MDA", "498", "Moldova", "Moldova", "Moldau", "Moldavie", "Moldova", "Moldova"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MDG", "450", "Madagascar", "Madagascar", "Madagaskar", "Madagascar", "Madagascar", "Madagascar"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MDV", "462", "Maldives", "Maldives", "Malediven", "Maldives", "Maldivas", "Maldive"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MEX", "484", "Mexico", "Mexico", "Mexiko", "Mexique", "México", "Messico"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MHL", "584", "Marshall Islands", "Marshall Islands", "Marshallinseln", "Marshall (Îles)", "Islas Marshall", "Marshall"));
            // The English names include a comma and the inverted phrase "Former Yugoslav Republic
            // of". This makes it another comma-bearing value and one of the longer texts in every
            // column.
            EvvovikRegions.Add(new AlsaDexRegionModel("MKD", "807", "Macedonia, Former Yugoslav Republic of", "Macedonia, Former Yugoslav Republic of", "Mazedonien, ehemalige jugoslawische Republik", "Macédoine, Ex-République yougoslave de", "Macedonia, Ex-República Yugoslava de", "Macedonia, Ex Repubblica jugoslava di"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MLI", "466", "Mali", "Mali", "Mali", "Mali", "Malí", "Mali"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MLT", "470", "Malta", "Malta", "Malta", "Malte", "Malta", "Malta"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MMR", "104", "Myanmar", "Myanmar", "Myanmar", "Myanmar", "Myanmar", "Myanmar"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MNE", "499", "Montenegro", "Montenegro", "Montenegro", "Monténégro", "Montenegro", "Montenegro"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MNG", "496", "Mongolia", "Mongolia", "Mongolei", "Mongolie", "Mongolia", "Mongolia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MNP", "580", "Northern Mariana Islands", "Northern Mariana Islands", "Nördliche Marianen", "Mariannes du Nord", "Islas Marianas del Norte", "Marianne Settentrionali"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MOZ", "508", "Mozambique", "Mozambique", "Mosambik", "Mozambique", "Mozambique", "Mozambico"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MRT", "478", "Mauritania", "Mauritania", "Mauretanien", "Mauritanie", "Mauritania", "Mauritania"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MSR", "500", "Montserrat", "Montserrat", "Montserrat", "Montserrat", "Montserrat", "Montserrat"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MTQ", "474", "Martinique", "Martinique", "Martinique", "Martinique", "Martinica", "Martinica"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MUS", "480", "Mauritius", "Mauritius", "Mauritius", "Maurice", "Mauricio", "Mauritius"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MWI", "454", "Malawi", "Malawi", "Malawi", "Malawi", "Malawi", "Malawi"));
            EvvovikRegions.Add(new AlsaDexRegionModel("MYS", "458", "Malaysia", "Malaysia", "Malaysia", "Malaisie", "Malasia", "Malaysia"));
            // Another case where numeric order and code order part ways. MYT has "175", far below
            // its neighbours MYS "458" and NAM "516". Ordering by the string "175" against "458"
            // still matches numeric order because both have three digits.
            EvvovikRegions.Add(new AlsaDexRegionModel("MYT", "175", "Mayotte", "Mayotte", "Mayotte", "Mayotte", "Mayotte", "Mayotte"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NAM", "516", "Namibia", "Namibia", "Namibia", "Namibie", "Namibia", "Namibia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NCL", "540", "New Caledonia", "New Caledonia", "Neukaledonien", "Nouvelle-Calédonie", "Nueva Caledonia", "Nuova Caledonia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NER", "562", "Niger", "Niger", "Niger", "Niger", "Níger", "Niger"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NFK", "574", "Norfolk Island", "Norfolk Island", "Norfolkinsel", "Norfolk (Île de)", "Isla Norfolk", "Norfolk"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NGA", "566", "Nigeria", "Nigeria", "Nigeria", "Nigeria", "Nigeria", "Nigeria"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NIC", "558", "Nicaragua", "Nicaragua", "Nicaragua", "Nicaragua", "Nicaragua", "Nicaragua"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NIU", "570", "Niue", "Niue", "Niue", "Niue", "Niue", "Niue"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NLD", "528", "Netherlands", "Netherlands", "Niederlande", "Pays-Bas", "Países Bajos", "Paesi Bassi"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NOR", "578", "Norway", "Norway", "Norwegen", "Norvège", "Noruega", "Norvegia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NPL", "524", "Nepal", "Nepal", "Nepal", "Népal", "Nepal", "Nepal"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NRU", "520", "Nauru", "Nauru", "Nauru", "Nauru", "Nauru", "Nauru"));
            EvvovikRegions.Add(new AlsaDexRegionModel("NZL", "554", "New Zealand", "New Zealand", "Neuseeland", "Nouvelle-Zélande", "Nueva Zelanda", "Nuova Zelanda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("OMN", "512", "Oman", "Oman", "Oman", "Oman", "Omán", "Oman"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PAK", "586", "Pakistan", "Pakistan", "Pakistan", "Pakistan", "Pakistán", "Pakistan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PAN", "591", "Panama", "Panama", "Panama", "Panama", "Panamá", "Panama"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PCN", "612", "Pitcairn Islands", "Pitcairn Islands", "Pitcairninseln", "Pitcairn (Îles)", "Islas Pitcairn", "Isole di Pitcairn"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PER", "604", "Peru", "Peru", "Peru", "Pérou", "Perú", "Perù"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PHL", "608", "Philippines", "Philippines", "Philippinen", "Philippines", "Filipinas", "Filippine"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PLW", "585", "Palau", "Palau", "Palau", "Palau", "Palau", "Palau"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PNG", "598", "Papua New Guinea", "Papua New Guinea", "Papua-Neuguinea", "Papouasie-Nouvelle-Guinée", "Papúa Nueva Guinea", "Papua Nuova Guinea"));
            EvvovikRegions.Add(new AlsaDexRegionModel("POL", "616", "Poland", "Poland", "Polen", "Pologne", "Polonia", "Polonia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PRI", "630", "Puerto Rico", "Puerto Rico", "Puerto Rico", "Porto Rico", "Puerto Rico", "Portorico"));
            // Placed by its code PRK between PRI and PRT, although its English name starts with N.
            // This is another example of code order differing from name order.
            EvvovikRegions.Add(new AlsaDexRegionModel("PRK", "408", "North Korea", "North Korea", "Demokratische Volksrepublik Korea", "Corée du Nord", "Corea del Norte", "Corea del Nord"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PRT", "620", "Portugal", "Portugal", "Portugal", "Portugal", "Portugal", "Portogallo"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PRY", "600", "Paraguay", "Paraguay", "Paraguay", "Paraguay", "Paraguay", "Paraguay"));
            // The names here differ in kind between languages, for example "Palestinian Authority"
            // in English but "Palästinensische Gebiete" in German. Callers should not assume the
            // six columns are word-for-word translations of each other.
            EvvovikRegions.Add(new AlsaDexRegionModel("PSE", "275", "Palestinian Authority", "Palestinian Authority", "Palästinensische Gebiete", "Autorité palestinienne", "Autoridad Palestina", "Autorità Palestinese"));
            EvvovikRegions.Add(new AlsaDexRegionModel("PYF", "258", "French Polynesia", "French Polynesia", "Französisch-Polynesien", "Polynésie française", "Polinesia Francesa", "Polinesia Francese"));
            EvvovikRegions.Add(new AlsaDexRegionModel("QAT", "634", "Qatar", "Qatar", "Katar", "Qatar", "Qatar", "Qatar"));
            EvvovikRegions.Add(new AlsaDexRegionModel("REU", "638", "Reunion", "Reunion", "Réunion", "Réunion (Île de la)", "Reunión", "Riunione"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ROU", "642", "Romania", "Romania", "Rumänien", "Roumanie", "Rumanía", "Romania"));
            // The German column uses the long form "Russische Föderation", while the other columns
            // use the short name. This is another row where the German text does not mirror the
            // English one.
            EvvovikRegions.Add(new AlsaDexRegionModel("RUS", "643", "Russia", "Russia", "Russische Föderation", "Russie", "Rusia", "Russia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("RWA", "646", "Rwanda", "Rwanda", "Ruanda", "Rwanda", "Ruanda", "Ruanda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SAU", "682", "Saudi Arabia", "Saudi Arabia", "Saudi-Arabien", "Arabie saoudite", "Arabia Saudí", "Arabia Saudita"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SDN", "729", "Sudan", "Sudan", "Sudan", "Soudan", "Sudán", "Sudan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SEN", "686", "Senegal", "Senegal", "Senegal", "Sénégal", "Senegal", "Senegal"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SGP", "702", "Singapore", "Singapore", "Singapur", "Singapour", "Singapur", "Singapore"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SGS", "239", "South Georgia and the South Sandwich Islands", "South Georgia and the South Sandwich Islands", "Südgeorgien und die Südlichen Sandwichinseln", "Géorgie du Sud et Sandwich du Sud (Îles)", "Georgia del Sur e islas Sandwich del Sur", "Georgia del Sud e Sandwich Australi"));
            // One of the longest rows in every column. The Italian name also uses the typographic
            // apostrophe in "Sant’Elena", so it does not equal text typed with the ASCII quote.
            EvvovikRegions.Add(new AlsaDexRegionModel("SHN", "654", "Saint Helena, Ascension and Tristan da Cunha", "Saint Helena, Ascension and Tristan da Cunha", "St. Helena, Ascension und Tristan da Cunha", "Sainte-Hélène, Ascension et Tristan da Cunha", "Santa Elena, Ascensión y Tristán da Cunha", "Sant’Elena, Ascensione e Tristan da Cunha"));
            // The English name starts with "Jan Mayen", although the code begins with S. A
            // name-based search for "Svalbard" has to match inside the string, not at its start.
            EvvovikRegions.Add(new AlsaDexRegionModel("SJM", "744", "Jan Mayen and Svalbard", "Jan Mayen and Svalbard", "Jan Mayen und Svalbard", "Jan Mayen et Svalbard", "Jan Mayen e Archipiélago de Svalbard", "Jan Mayen e Svalbard"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SLB", "090", "Solomon Islands", "Solomon Islands", "Salomonen", "Salomon (Îles)", "Islas Salomón", "Isole Salomone"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SLE", "694", "Sierra Leone", "Sierra Leone", "Sierra Leone", "Sierra Leone", "Sierra Leona", "Sierra Leone"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SLV", "222", "El Salvador", "El Salvador", "El Salvador", "Salvador", "El Salvador", "El Salvador"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SMR", "674", "San Marino", "San Marino", "San Marino", "Saint-Marin", "San Marino", "San Marino"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SOM", "706", "Somalia", "Somalia", "Somalia", "Somalie", "Somalia", "Somalia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SPM", "666", "St. Pierre and Miquelon", "St. Pierre and Miquelon", "St. Pierre und Miquelon", "St. Pierre-et-Miquelon", "San Pedro y Miquelón", "Saint-Pierre e Miquelon"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SRB", "688", "Serbia", "Serbia", "Serbien", "Serbie", "Serbia", "Serbia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SSD", "728", "South Sudan", "South Sudan", "Südsudan", "Soudan du Sud", "Sudán del Sur", "Sudan del Sud"));
            EvvovikRegions.Add(new AlsaDexRegionModel("STP", "678", "São Tomé and Príncipe", "São Tomé and Príncipe", "São Tomé und Príncipe", "São Tomé et Príncipe", "Santo Tomé y Príncipe", "São Tomé e Príncipe"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SUR", "740", "Suriname", "Suriname", "Suriname", "Surinam", "Surinam", "Suriname"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SVK", "703", "Slovakia", "Slovakia", "Slowakei", "Slovaquie", "Eslovaquia", "Slovacchia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SVN", "705", "Slovenia", "Slovenia", "Slowenien", "Slovénie", "Eslovenia", "Slovenia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SWE", "752", "Sweden", "Sweden", "Schweden", "Suède", "Suecia", "Svezia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SWZ", "748", "Swaziland", "Swaziland", "Swasiland", "Swaziland", "Suazilandia", "Swaziland"));
            // SXM and the earlier MAF row both describe parts of one island, and their French
            // names differ only in the final qualifier, "partie française" against "partie
            // néerlandaise". Only the codes and the full strings tell them apart.
            EvvovikRegions.Add(new AlsaDexRegionModel("SXM", "534", "Sint Maarten (Dutch part)", "Sint Maarten (Dutch part)", "St. Maarten (niederländischer Teil)", "Saint-Martin (partie néerlandaise)", "Sint Maarten (zona neerlandesa)", "Sint Maarten (parte olandese)"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SYC", "690", "Seychelles", "Seychelles", "Seychellen", "Seychelles", "Seychelles", "Seychelles"));
            EvvovikRegions.Add(new AlsaDexRegionModel("SYR", "760", "Syria", "Syria", "Syrien", "Syrie", "Siria", "Siria"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TCA", "796", "Turks and Caicos Islands", "Turks and Caicos Islands", "Turks- und Caicosinseln", "Turks et Caïcos (Îles)", "Islas Turcas y Caicos", "Isole Turks e Caicos"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TCD", "148", "Chad", "Chad", "Tschad", "Tchad", "Chad", "Ciad"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TGO", "768", "Togo", "Togo", "Togo", "Togo", "Togo", "Togo"));
            EvvovikRegions.Add(new AlsaDexRegionModel("THA", "764", "Thailand", "Thailand", "Thailand", "Thaïlande", "Tailandia", "Thailandia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TJK", "762", "Tajikistan", "Tajikistan", "Tadschikistan", "Tadjikistan", "Tayikistán", "Tagikistan"));
            // Only the Spanish column adds "Islas" to the name here. The other five all read
            // "Tokelau", so names that match in one language need not match in another.
            EvvovikRegions.Add(new AlsaDexRegionModel("TKL", "772", "Tokelau", "Tokelau", "Tokelau", "Tokelau", "Islas Tokelau", "Tokelau"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TKM", "795", "Turkmenistan", "Turkmenistan", "Turkmenistan", "Turkménistan", "Turkmenistán", "Turkmenistan"));
            // The English name starts with "Democratic Republic of", so it sorts under D in the
            // English columns, while the code TLS places it among the T rows.
            EvvovikRegions.Add(new AlsaDexRegionModel("TLS", "626", "Democratic Republic of Timor-Leste", "Democratic Republic of Timor-Leste", "Demokratische Republik Timor-Leste", "Timor-Leste (République Démocratique du)", "República Democrática de Timor-Leste", "Repubblica democratica di Timor-Leste"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TON", "776", "Tonga", "Tonga", "Tonga", "Tonga", "Tonga", "Tonga"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TTO", "780", "Trinidad and Tobago", "Trinidad and Tobago", "Trinidad und Tobago", "Trinité-et-Tobago", "Trinidad y Tobago", "Trinidad e Tobago"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TUN", "788", "Tunisia", "Tunisia", "Tunesien", "Tunisie", "Túnez", "Tunisia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TUR", "792", "Turkey", "Turkey", "Türkei", "Turquie", "Turquía", "Turchia"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TUV", "798", "Tuvalu", "Tuvalu", "Tuvalu", "Tuvalu", "Tuvalu", "Tuvalu"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TWN", "158", "Taiwan", "Taiwan", "Taiwan", "Taïwan", "Taiwán", "Taiwan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("TZA", "834", "Tanzania", "Tanzania", "Tansania, Vereinigte Republik", "Tanzanie", "Tanzania", "Tanzania"));
            EvvovikRegions.Add(new AlsaDexRegionModel("UGA", "800", "Uganda", "Uganda", "Uganda", "Ouganda", "Uganda", "Uganda"));
            EvvovikRegions.Add(new AlsaDexRegionModel("UKR", "804", "Ukraine", "Ukraine", "Ukraine", "Ukraine", "Ucrania", "Ucraina"));
            // The names vary a great deal across the columns. The English "U.S. Minor Outlying
            // Islands" and the Italian "Altre isole americane del Pacifico" share no common word,
            // so cross-language matching by text does not work for this row.
            EvvovikRegions.Add(new AlsaDexRegionModel("UMI", "581", "U.S. Minor Outlying Islands", "U.S. Minor Outlying Islands", "Kleinere Amerikanische Überseeinseln", "Dépendances américaines du Pacifique", "Islas periféricas de Estados Unidos", "Altre isole americane del Pacifico"));
            EvvovikRegions.Add(new AlsaDexRegionModel("URY", "858", "Uruguay", "Uruguay", "Uruguay", "Uruguay", "Uruguay", "Uruguay"));
            EvvovikRegions.Add(new AlsaDexRegionModel("USA", "840", "United States", "United States", "Vereinigte Staaten", "États-Unis", "Estados Unidos", "Stati Uniti"));
            EvvovikRegions.Add(new AlsaDexRegionModel("UZB", "860", "Uzbekistan", "Uzbekistan", "Usbekistan", "Ouzbékistan", "Uzbekistán", "Uzbekistan"));
            EvvovikRegions.Add(new AlsaDexRegionModel("VAT", "336", "Vatican City", "Vatican City", "Vatikanstadt", "Vatican (Cité du)", "Ciudad del Vaticano", "Città del Vaticano"));
            EvvovikRegions.Add(new AlsaDexRegionModel("VCT", "670", "St. Vincent and the Grenadines", "St. Vincent and the Grenadines", "St. Vincent und die Grenadinen", "Saint-Vincent-et-les-Grenadines", "San Vicente y las Granadinas", "Saint Vincent e Grenadine"));
            // The English name begins with "Bolivarian Republic of", so an English search by
            // prefix for "Venezuela" fails. A search for the text anywhere in the string, or by
            // the code VEN, finds it.
            EvvovikRegions.Add(new AlsaDexRegionModel("VEN", "862", "Bolivarian Republic of Venezuela", "Bolivarian Republic of Venezuela", "Bolivarische Republik Venezuela", "République bolivarienne du Venezuela", "República Bolivariana de Venezuela", "Repubblica bolivariana del Venezuela"));
            // VGB and the next row, VIR, both have English names beginning "Virgin Islands". VGB
            // uses the inverted form with "British", while VIR has no qualifier in English but a
            // clear one in German and Spanish, so the codes are the reliable way to tell them
            // apart.
            EvvovikRegions.Add(new AlsaDexRegionModel("VGB", "092", "Virgin Islands, British", "Virgin Islands, British", "Britische Jungferninseln", "Vierges britanniques (Îles)", "Islas Vírgenes Británicas", "Isole Vergini britanniche"));
            EvvovikRegions.Add(new AlsaDexRegionModel("VIR", "850", "Virgin Islands", "Virgin Islands", "Amerikanische Jungferninseln", "Vierges (Îles)", "Islas Vírgenes (EE.UU.)", "Isole Vergini"));
            EvvovikRegions.Add(new AlsaDexRegionModel("VNM", "704", "Vietnam", "Vietnam", "Vietnam", "Vietnam", "Vietnam", "Vietnam"));
            EvvovikRegions.Add(new AlsaDexRegionModel("VUT", "548", "Vanuatu", "Vanuatu", "Vanuatu", "Vanuatu", "Vanuatu", "Vanuatu"));
            EvvovikRegions.Add(new AlsaDexRegionModel("WLF", "876", "Wallis and Futuna", "Wallis and Futuna", "Wallis und Futuna", "Wallis-et-Futuna", "Wallis y Futuna", "Wallis e Futuna"));
            // The French column uses the formal "État indépendant du Samoa", while the other five
            // read "Samoa". This is one more row where one column differs from the rest.
            EvvovikRegions.Add(new AlsaDexRegionModel("WSM", "882", "Samoa", "Samoa", "Samoa", "État indépendant du Samoa", "Samoa", "Samoa"));
            EvvovikRegions.Add(new AlsaDexRegionModel("YEM", "887", "Yemen", "Yemen", "Jemen", "Yémen", "Yemen", "Yemen"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ZAF", "710", "South Africa", "South Africa", "Südafrika", "Afrique du Sud", "Sudáfrica", "Sudafrica"));
            EvvovikRegions.Add(new AlsaDexRegionModel("ZMB", "894", "Zambia", "Zambia", "Sambia", "Zambie", "Zambia", "Zambia"));
            // Last entry. When it has been added the list holds 248 items, one for each Add call
            // from ABW to ZWE, and control returns to the constructor with EvvovikRegions
            // complete.
            EvvovikRegions.Add(new AlsaDexRegionModel("ZWE", "716", "Zimbabwe", "Zimbabwe", "Simbabwe", "Zimbabwe", "Zimbabue", "Zimbabwe"));
        }        
    }
}
