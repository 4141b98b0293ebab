namespace IXVATO
{
    using System.IO;

    /// <summary>
    /// Pieces of the RDLC report definition (2008/01 schema) that ReportAdapter.CreateReport fills
    /// in: the skeleton with one Tablix, and one fragment per column, cell, member, data source,
    /// data set and field. Each "my..." word and each "your..." marker is replaced by CreateReport.
    /// </summary>
    public static class ReportParts
    {
        #region Report

        /// <summary>
        /// The whole definition: a header row (yourTablixCell1) over a detail row (yourTablixCell2)
        /// of the data set myDataSet.
        /// </summary>
        public const string PrototypeReport =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Report xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"">
  <DataSources><!--yourDataSource--></DataSources>
  <DataSets><!--yourDataSets--></DataSets>
  <Body>
    <ReportItems>
      <Tablix Name=""Tablix1"">
        <TablixBody>
          <TablixColumns><!--yourColumns--></TablixColumns>
          <TablixRows>
            <TablixRow>
              <Height>0.25in</Height>
              <TablixCells><!--yourTablixCell1--></TablixCells>
            </TablixRow>
            <TablixRow>
              <Height>0.25in</Height>
              <TablixCells><!--yourTablixCell2--></TablixCells>
            </TablixRow>
          </TablixRows>
        </TablixBody>
        <TablixColumnHierarchy>
          <TablixMembers><!--yourTablixMember--></TablixMembers>
        </TablixColumnHierarchy>
        <TablixRowHierarchy>
          <TablixMembers>
            <TablixMember>
              <KeepWithGroup>After</KeepWithGroup>
            </TablixMember>
            <TablixMember>
              <Group Name=""Details"" />
            </TablixMember>
          </TablixMembers>
        </TablixRowHierarchy>
        <DataSetName>myDataSet</DataSetName>
        <Height>0.5in</Height>
        <Style>
          <Border>
            <Style>None</Style>
          </Border>
        </Style>
      </Tablix>
    </ReportItems>
    <Height>0.5in</Height>
    <Style />
  </Body>
  <Width>6.5in</Width>
  <Page>
    <PageHeight>29.7cm</PageHeight>
    <PageWidth>21cm</PageWidth>
    <LeftMargin>1cm</LeftMargin>
    <RightMargin>1cm</RightMargin>
    <TopMargin>1cm</TopMargin>
    <BottomMargin>1cm</BottomMargin>
    <Style />
  </Page>
  <rd:ReportID>5b3c1f0e-6a3d-4c53-9a55-1f2e0b6d7a10</rd:ReportID>
  <rd:ReportUnitType>Mm</rd:ReportUnitType>
</Report>";

        #endregion

        #region Tablix

        /// <summary>
        /// A column of myWidth millimetres for the grid column myValue.
        /// </summary>
        public const string AddColumn =
@"
            <TablixColumn>
              <!--myValue-->
              <Width>myWidthmm</Width>
            </TablixColumn>";

        /// <summary>
        /// A header cell: the textbox myTextBox shows the text myValue on the colour myColor.
        /// </summary>
        public const string AddCell1 =
@"
                <TablixCell>
                  <CellContents>
                    <Textbox Name=""myTextBox"">
                      <CanGrow>true</CanGrow>
                      <KeepTogether>true</KeepTogether>
                      <Paragraphs>
                        <Paragraph>
                          <TextRuns>
                            <TextRun>
                              <Value>myValue</Value>
                              <Style>
                                <FontWeight>Bold</FontWeight>
                              </Style>
                            </TextRun>
                          </TextRuns>
                          <Style />
                        </Paragraph>
                      </Paragraphs>
                      <Style>
                        <Border>
                          <Style>Solid</Style>
                        </Border>
                        <BackgroundColor>myColor</BackgroundColor>
                        <PaddingLeft>2pt</PaddingLeft>
                        <PaddingRight>2pt</PaddingRight>
                        <PaddingTop>2pt</PaddingTop>
                        <PaddingBottom>2pt</PaddingBottom>
                      </Style>
                    </Textbox>
                  </CellContents>
                </TablixCell>";

        /// <summary>
        /// A detail cell: the textbox myTextBoxValue shows the field myValue of each row.
        /// </summary>
        public const string AddCell2 =
@"
                <TablixCell>
                  <CellContents>
                    <Textbox Name=""myTextBoxValue"">
                      <CanGrow>true</CanGrow>
                      <KeepTogether>true</KeepTogether>
                      <Paragraphs>
                        <Paragraph>
                          <TextRuns>
                            <TextRun>
                              <Value>=Fields!myValue.Value</Value>
                              <Style />
                            </TextRun>
                          </TextRuns>
                          <Style />
                        </Paragraph>
                      </Paragraphs>
                      <Style>
                        <Border>
                          <Style>Solid</Style>
                        </Border>
                        <PaddingLeft>2pt</PaddingLeft>
                        <PaddingRight>2pt</PaddingRight>
                        <PaddingTop>2pt</PaddingTop>
                        <PaddingBottom>2pt</PaddingBottom>
                      </Style>
                    </Textbox>
                  </CellContents>
                </TablixCell>";

        /// <summary>
        /// One column member of the Tablix; there is one per column.
        /// </summary>
        public const string AddMember =
@"
            <TablixMember />";

        #endregion

        #region Data

        /// <summary>
        /// The local data source myDataSet, filled by the viewer's ReportDataSource.
        /// </summary>
        public const string AddDataSource =
@"
    <DataSource Name=""myDataSet"">
      <ConnectionProperties>
        <DataProvider>System.Data.DataSet</DataProvider>
        <ConnectString>/* Local Connection */</ConnectString>
      </ConnectionProperties>
      <rd:DataSourceID>0d1e7c55-2f4b-4d8e-8a4c-3e9b6a1f5c22</rd:DataSourceID>
    </DataSource>";

        /// <summary>
        /// The data set myDataSet of the table myTableName (schema myPath) with yourFields.
        /// </summary>
        public const string AddDataSet =
@"
    <DataSet Name=""myDataSet"">
      <Query>
        <DataSourceName>myDataSet</DataSourceName>
        <CommandText>/* Local Query */</CommandText>
      </Query>
      <Fields><!--yourFields--></Fields>
      <rd:DataSetInfo>
        <rd:DataSetName>myDataSet</rd:DataSetName>
        <rd:SchemaPath>myPath</rd:SchemaPath>
        <rd:TableName>myTableName</rd:TableName>
      </rd:DataSetInfo>
    </DataSet>";

        /// <summary>
        /// The field myValue, a column of the data table.
        /// </summary>
        public const string AddField =
@"
        <Field Name=""myValue"">
          <DataField>myValue</DataField>
          <rd:TypeName>System.String</rd:TypeName>
        </Field>";

        #endregion

        /// <summary>
        /// Where CreateReport writes the definition and ReportForm reads it.
        /// </summary>
        public static string ReportPath
        {
            get { return Path.Combine(Path.GetTempPath(), "PrototypeReport.rdlc"); }
        }
    }
}
