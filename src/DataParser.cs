// The parser CommonDataMapping keeps; the mapping parses nothing with it.
public class DataParser
{
}
