<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the XML of a Project (WriteDocuments.WriteToXmlFile) into an HTML page listing its packages,
     their use cases and each use case's steps. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>
  <xsl:template match="/Project">
    <html>
      <head>
        <title><xsl:value-of select="ProjectName"/></title>
      </head>
      <body>
        <h1><xsl:value-of select="ProjectName"/></h1>
        <xsl:for-each select="Packages/Package">
          <h2><xsl:value-of select="PackageNumber"/>&#160;<xsl:value-of select="PackageName"/></h2>
          <xsl:for-each select="UseCases/UseCase">
            <xsl:sort select="UseCaseNumber" data-type="number"/>
            <h3>Use Case <xsl:value-of select="UseCaseNumber"/>: <xsl:value-of select="UseCaseName"/></h3>
            <ol>
              <xsl:for-each select="UseCaseSteps/UseCaseStep">
                <xsl:sort select="StepNumber" data-type="number"/>
                <li><xsl:value-of select="StepDescription"/></li>
              </xsl:for-each>
            </ol>
          </xsl:for-each>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
